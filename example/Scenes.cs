/*
 * Builds the contents of three named scenes in code, standing in for scene files. Register hands
 * each builder to Engine under its scene name. When a builder runs, it creates objects through
 * Make, adds the project's components, fills their public fields directly and private ones through
 * Serialize, and subscribes UI events to component methods. Placement first registers shared
 * resources through MakeResources, which does its work only once per process. Slider release
 * callbacks are not attached to any event here; they are stored in PointerUp, keyed by slider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Player
{
    /// <summary>
    /// Plays the part of Unity's scene files: builds each scene's objects with the project's scripts, sets
    /// their serialized fields and wires their buttons, dropdowns and sliders. EEGResult and BeginningGame
    /// hold no script of this project, so they are left empty.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// Set on the first MakeResources call and never reset, so later loads of Placement reuse
        /// the objects already registered instead of registering them again.
        /// </summary>
        static bool resourcesMade;

        /// <summary>What a slider's EventTrigger calls when the pointer lets it go, after its value has changed.</summary>
        public static readonly Dictionary<Slider, UnityEngine.Events.UnityAction> PointerUp = new Dictionary<Slider, UnityEngine.Events.UnityAction>();

        /// <summary>
        /// The names are the keys Engine uses to find a builder. "EEGMenu" is also the name
        /// SceneController.ShowEEGMenuS loads.
        /// </summary>
        public static void Register()
        {
            Engine.RegisterScene("EEGMenu", Menu);
            Engine.RegisterScene("EEGPlacement", Placement);
            Engine.RegisterScene("EEGWaves", Waves);
        }

        /// <summary>Sets a private serialized field, as a scene file does.</summary>
        static void Serialize(object target, string field, object value) =>
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);

        static void MakeResources()
        {
            if (resourcesMade) return;
            resourcesMade = true;
            GameObject dot = GameObject.CreatePrimitive(PrimitiveType.Sphere);
            dot.name = "Dot";
            // A primitive sphere is one unit across, so this scale makes the dot 0.02 units in
            // diameter.
            dot.transform.localScale = Vector3.one * 0.02f;
            Resources.Register("Dot", dot);
            Resources.Register("LineMaterial", new Material("LineMaterial") { color = Color.black });
            // The 3D text template combines a TextMesh with LookAtCamera.
            var text3d = new GameObject("3dText");
            text3d.AddComponent<TextMesh>();
            text3d.AddComponent<LookAtCamera>();
            Resources.Register("3dText", text3d);
        }

        static void Menu()
        {
            var canvas = Make.Object("Canvas");
            Dropdown heads = Make.Dropdown("HeadDropDown", canvas, "Head 1", "Head 2");
            // The handler component is added to the dropdown's own object and its ChangeFeedback
            // subscribed, so it receives the selected index: 0 for "Head 1", 1 for "Head 2".
            heads.onValueChanged.AddListener(heads.gameObject.AddComponent<HeadDropDown>().ChangeFeedback);
            Dropdown feedback = Make.Dropdown("MenuDropDown", canvas, "Human feedback", "Exact feedback with images", "Human and exact feedback");
            feedback.onValueChanged.AddListener(feedback.gameObject.AddComponent<MenuDropDown>().ChangeFeedback);
        }

        /// <summary>A placeholder head: a sphere mesh facing the camera, with the reference points of the 10-20 system.</summary>
        static GameObject HeadPrefab(string name, float radius)
        {
            var avatar = new GameObject(name);
            GameObject head = GameObject.CreatePrimitive(PrimitiveType.Sphere);
            head.name = "Head";
            head.tag = "Head";
            Mesh mesh = head.GetComponent<MeshFilter>().sharedMesh;
            // The primitive sphere has radius 0.5, so scaling every vertex by 2 × radius puts the
            // surface at distance radius. For example, radius 0.9 scales by 1.8, giving a surface
            // at 0.9.
            mesh.vertices = mesh.vertices.Select(v => v * (2 * radius)).ToArray();
            Object.Destroy(head.GetComponent<SphereCollider>());
            // The box-free SphereCollider is swapped for a MeshCollider built on the scaled mesh,
            // so ray hits land on the enlarged surface rather than the original 0.5 sphere.
            head.AddComponent<MeshCollider>().sharedMesh = mesh;
            head.transform.SetParent(avatar.transform);

            var controller = avatar.AddComponent<Controller>();
            controller.TheHead = head;
            controller.TheHeadHolder = avatar;
            controller.xSpeed = controller.ySpeed = 2;
            controller.texture = Make.Texture(256, Color.white);

            var exact = avatar.AddComponent<ExactEEGLocation>();
            exact.TheHead = head;
            // The camera sits on the negative z side looking toward +z, so the naison faces the
            // camera and the inion faces away. +x, the viewer's right, is therefore the head's
            // left.
            exact.naison = new Vector3(0, 0, -radius);
            exact.inion = new Vector3(0, 0, radius);
            exact.leftPreAricular = new Vector3(radius, 0, 0);
            exact.rightPreAricular = new Vector3(-radius, 0, 0);
            // The angle is 11.25° in radians. A1 and A2 lie on the sphere in the x-y plane, that
            // far below the preauricular points. For radius 0.9 that gives x ≈ ±0.883 and y ≈
            // −0.176.
            float below = (float)(11.25 * Math.PI / 180);
            exact.A1Point = new Vector3(radius * Mathf.Cos(below), -radius * Mathf.Sin(below), 0);
            exact.A2Point = new Vector3(-radius * Mathf.Cos(below), -radius * Mathf.Sin(below), 0);
            return Make.Prefab(avatar);
        }

        static GameObject Panel(string name, GameObject parent)
        {
            // A bare panel with a "Title" text showing the panel's own name.
            GameObject panel = Make.Object(name, parent);
            Make.Text("Title", panel, name);
            return panel;
        }

        static void Placement()
        {
            // Shared resources are registered before any object of the scene is created.
            MakeResources();
            Make.Camera(new Vector3(0, 0, -4), 45);
            GameObject events = Make.Object("EventSystem");
            events.AddComponent<EventSystem>();
            events.AddComponent<GraphicRaycaster>();
            events.AddComponent<MouseOverUI>();
            Make.With<ScoreController>("ScoreController");
            var creator = Make.With<HeadCreator>("HeadCreator");
            // The two head prefabs differ only in name and radius.
            creator.headPrefabs = new[] { HeadPrefab("Avatar", 0.9f), HeadPrefab("Avatar 2", 0.85f) };

            GameObject canvas = Make.Object("Canvas");
            var ui = Make.With<FeedbackUI>("FeedbackUI", canvas);
            // The three panels are what FeedBackSelection switches between when its dropdown
            // changes.
            GameObject human = Panel("HumanFeedback", canvas), exact = Panel("ExactFeedback", canvas), images = Panel("ExactFeedbackImages", canvas);
            ui.fuzzyX = Make.Text("FuzzyX", human);
            ui.fuzzyY = Make.Text("FuzzyY", human);
            ui.fuzzyZ = Make.Text("FuzzyZ", human);
            ui.imgX = Make.Image("ArrowX", human);
            ui.imgY = Make.Image("ArrowY", human);
            ui.imgZ = Make.Image("ArrowZ", human);
            ui.exactX = Make.Text("ExactX", exact);
            ui.exactY = Make.Text("ExactY", exact);
            ui.exactZ = Make.Text("ExactZ", exact);
            ui.exactX_I = Make.Text("ExactX_I", images);
            ui.exactY_I = Make.Text("ExactY_I", images);
            ui.exactZ_I = Make.Text("ExactZ_I", images);
            ui.exactX_imgX = Make.Image("ExactArrowX", images);
            ui.exactY_imgY = Make.Image("ExactArrowY", images);
            ui.exactZ_imgZ = Make.Image("ExactArrowZ", images);
            Dropdown feedbackDropDown = Make.Dropdown("FeedBackSelection", canvas, "Human feedback", "Exact feedback with images", "Human and exact feedback");
            var selection = feedbackDropDown.gameObject.AddComponent<FeedBackSelection>();
            selection.humanFeedback = human;
            selection.exactFeedback = exact;
            selection.exactFeedbackWithImages = images;
            feedbackDropDown.onValueChanged.AddListener(selection.ChangeFeedback);
            var system = Make.With<FeedbackSystem>("FeedbackSystem");
            system.down = Make.Sprite("down");
            system.up = Make.Sprite("up");
            system.right = Make.Sprite("right");
            system.left = Make.Sprite("left");
            system.forwards = Make.Sprite("forwards");
            system.backwards = Make.Sprite("backwards");
            system.exact = Make.Sprite("exact");

            var electrodes = Make.With<EEGElectrodeController>("EEGElectrodeController");
            // The electrode prefab is an empty parent holding a 0.06-scale sphere tagged
            // "Electrode", placed on the layer named "ElectrodeLayer" and carrying EEGElectrode.
            var electrode = new GameObject("Electrode");
            GameObject sphere = GameObject.CreatePrimitive(PrimitiveType.Sphere);
            sphere.name = "EEGElectrode";
            sphere.tag = "Electrode";
            sphere.layer = LayerMask.NameToLayer("ElectrodeLayer");
            sphere.transform.localScale = Vector3.one * 0.06f;
            sphere.AddComponent<EEGElectrode>();
            sphere.transform.SetParent(electrode.transform);
            electrodes.Electrode = Make.Prefab(electrode);

            Make.With<CurrentElectrodeText>("CurrentElectrode", canvas).electrodeText = Make.Text("CurrentElectrodeText", canvas);
            Make.With<ElectrodeNumberAttempts>("ElectrodeNumberAttempts", canvas).numberOfAtttemptsText = Make.Text("AttemptsText", canvas);

            var notifications = Make.With<NotificationController>("NotificationController", canvas);
            notifications.content = Make.Object("Notifications", canvas);
            // Message is built without a parent, so it exists only as the notification template.
            // Its Close button calls DeleteMessage on that same MessageNotification.
            GameObject message = Make.Object("Message");
            var notification = message.AddComponent<MessageNotification>();
            notification.text = Make.Text("MessageText", message);
            Make.Button("Close", message, notification.DeleteMessage);
            notifications.messagePrefab = Make.Prefab(message);

            var header = Make.With<Header>("Header", canvas);
            string[] tabs = { "ElectrodesTab", "MarksTab", "LinesTab", "OptionsTab" };
            var panels = new GameObject[tabs.Length];
            for (int i = 0; i < tabs.Length; i++)
            {
                // Copying i into a fresh local gives each lambda its own value. Capturing i itself
                // would make every tab call DesactivateAllAndShowEntry(4), the value i holds once
                // the loop ends.
                int index = i;
                // parentEntries and childEntries are written by index, so both arrays must already
                // have at least four slots when this runs.
                header.parentEntries[i] = Make.Button(tabs[i], canvas, () => header.DesactivateAllAndShowEntry(index)).gameObject;
                // Each panel is named from its tab, for example "ElectrodesTab" becomes
                // "ElectrodesPanel". panels keeps them for the buttons below: 0 electrodes, 1
                // marks, 2 lines, 3 options.
                header.childEntries[i] = panels[i] = Make.Object(tabs[i].Replace("Tab", "Panel"), canvas);
            }

            var menu = Make.With<MenuInteraction>("MenuInteraction", canvas);
            Dropdown percentages = Make.Dropdown("Percentages", panels[2], "10-30-50-70-90%", "10%", "20%", "25%", "50%", "No percentages", "No points");
            percentages.onValueChanged.AddListener(menu.ChangePercentages);
            menu.percentagesUI = percentages.gameObject;
            menu.Head = creator.gameObject;
            // Each of these buttons calls the Header method first, then the MenuInteraction one.
            // Header keeps the button's Image.
            header.place = Make.Button("activateElectrodeOption", panels[0], header.PlaceEEGOption, menu.activateElectrodeOption).GetComponent<Image>();
            header.remove = Make.Button("DeleteSelectedElectrode", panels[0], header.RemoveEEGOption, menu.DeleteSelectedElectrode).GetComponent<Image>();
            Make.Button("ClearAllElectrodes", panels[0], menu.ClearAllElectrodes);
            // One button per electrode name, in the dictionary's enumeration order. The
            // ElectrodeButton is added after Make.Button returns, so its OnAction is subscribed
            // afterwards, not passed in.
            foreach (string name in ElectrodesOrganization.ElecrodesDictionary.Keys)
            {
                Button button = Make.Button(name, panels[0]);
                button.onClick.AddListener(button.gameObject.AddComponent<ElectrodeButton>().OnAction);
            }
            Make.Button("activateDrawOnHeadOption", panels[1], menu.activateDrawOnHeadOption);
            Make.Button("undoLastDraw", panels[1], menu.undoLastDraw);
            Make.Button("CleanAllMarks", panels[1], menu.CleanAllMarks);
            Make.Button("activateLineOption", panels[2], menu.activateLineOption);
            Make.Button("SaveLine", panels[2], menu.SaveLine);
            Make.Button("UndoLastSectionLine", panels[2], menu.UndoLastSectionLine);
            Make.Button("DiscartLine", panels[2], menu.DiscartLine);
            Make.Button("ResetHeadOrientation", panels[3], menu.ResetHeadOrientation);
            Make.Button("activateDesactivateRotation", panels[3], menu.activateDesactivateRotation);
            Make.Button("Exit", panels[3], menu.Exit);

            var lines = Make.With<ListLineController>("ListLineController", canvas);
            lines.ContentPanel = Make.Object("LineList", panels[2]);
            // LineItem is built unparented as the list-row template. Its buttons call the
            // ListItemLineController on the same item.
            GameObject item = Make.Object("LineItem");
            item.AddComponent<Image>();
            var itemController = item.AddComponent<ListItemLineController>();
            itemController.origin = Make.Text("Origin", item);
            itemController.destiny = Make.Text("Destiny", item);
            itemController.distance = Make.Text("Distance", item);
            Make.Button("SelectLine", item, itemController.LineOnClik);
            Make.Button("DeleteLine", item, itemController.DeleteLine);
            lines.ListItemPrefab = Make.Prefab(item);

            var zoom = Make.With<Slider>("Zoom", panels[3]);
            // The Zoom component lives on the slider and receives each new value through
            // onValueChanged.
            zoom.onValueChanged.AddListener(zoom.gameObject.AddComponent<Zoom>().ChangeZoomCamera);
            Make.Text("ZoomLabel", zoom.gameObject).gameObject.AddComponent<SliderValueText>();

            GameObject lineTexture = Make.Object("LineTexture");
            lineTexture.AddComponent<LineRenderer>();
            lineTexture.AddComponent<LineTexture>();
        }

        static void Waves()
        {
            Make.Camera(new Vector3(0, 0, -10), 60);
            // The avatar is placed 6 units left of the origin.
            GameObject avatar = Make.Object("HeadAvatar", null, -6, 0);
            avatar.AddComponent<HeadController>();
            Make.With<EyeRotation>("LeftEye", avatar);
            Make.With<EyeRotation>("RightEye", avatar);

            GameObject canvas = Make.Object("Canvas");
            var bar = Make.With<EEGElectrodesBar>("EEGElectrodesBar", canvas);
            bar.content = Make.Object("ChannelLabels", canvas, 60, 320);
            // EEGElectrodesBar divides this 500 height among the channels, so 20 channels get 25
            // each.
            bar.content.GetComponent<RectTransform>().sizeDelta = new Vector2(60, 500);
            // The label template is an unparented Text object.
            bar.labelPrefab = Make.Prefab(Make.Text("ChannelLabel", null).gameObject);

            GameObject chart = Make.Object("Chart", canvas, 450, 320);
            chart.GetComponent<RectTransform>().sizeDelta = new Vector2(700, 500);
            chart.AddComponent<RawImage>();
            chart.AddComponent<UIZoomImage>();
            GameObject timeLine = Make.Object("TimeLine", chart);
            // The time line is a 2-wide strip as tall as the 700 × 500 chart, and is a child of
            // it.
            timeLine.GetComponent<RectTransform>().sizeDelta = new Vector2(2, 500);
            timeLine.AddComponent<TimeLine>();
            var waves = chart.AddComponent<WavesArtifact>();
            waves.timeLineGO = timeLine;
            Make.With<Light>("LightBulb").gameObject.AddComponent<LightBulb>();

            GameObject timeSlider = Make.Object("TimeSlider", canvas, 450, 40);
            var slider = timeSlider.AddComponent<Slider>();
            var time = timeSlider.AddComponent<TimeSlider>();
            time.maxText = Make.Text("MaxTime", timeSlider);
            time.timeText = Make.Text("Time", timeSlider);
            time.minIntervalText = Make.Text("MinInterval", timeSlider);
            time.maxIntervalText = Make.Text("MaxInterval", timeSlider);
            time.handler = Make.Object("Handle", timeSlider);
            // ChangeTime is not on onValueChanged. It is stored under this slider in PointerUp, so
            // it runs on release instead of at every drag step.
            PointerUp[slider] = time.ChangeTime;

            // Index 0 is "Recording", and 1 to 6 are the numbered recordings.
            Dropdown recordings = Make.Dropdown("RecordingsDropDown", canvas, "Recording", "Recording1", "Recording2", "Recording3", "Recording4", "Recording5", "Recording6");
            recordings.onValueChanged.AddListener(recordings.gameObject.AddComponent<RecordingsDropDown>().DropdownValueChanged);

            Make.Button("NextWaves", canvas, waves.NextWaves);
            Make.Button("PreviousWaves", canvas, waves.PreviousWaves);
            Button pause = Make.Button("PauseWaves", canvas, waves.PauseWaves);
            // StopGameController sits on the pause button and holds the "paused" and "playing"
            // sprites as on and off.
            var stop = pause.gameObject.AddComponent<StopGameController>();
            stop.on = Make.Sprite("paused");
            stop.off = Make.Sprite("playing");
            Button open = Make.Button("OpenWave", canvas, waves.OpenWave);
            Button loadQuestionnaire = Make.Button("LoadQuestionnaire", canvas, waves.LoadQuestionnaire);

            var loader = Make.With<ModeGameLoader>("ModeGameLoader", canvas);
            Make.Button("SetQuestionMode", canvas, loader.SetQuestionMode);
            Make.Button("SetVisualMode", canvas, loader.SetVisualMode);
            Button ai = Make.Button("ChangeAImode", canvas, loader.ChangeAImode);

            GameObject quiz = Make.Object("QuestionnaireUI", canvas);
            var questionnaire = quiz.AddComponent<QuestionnaireUI>();
            GameObject panel = Make.Object("QuestionPanel", quiz);
            panel.AddComponent<Image>();
            questionnaire.questionAnimator = panel.AddComponent<Animator>();
            var scaler = panel.AddComponent<TextScaler>();
            questionnaire.questionUI = panel;
            questionnaire.titleUI = Make.Text("QuestionTitle", panel);
            questionnaire.optionsUI = new List<GameObject>();
            for (int i = 0; i < 4; i++)
            {
                // The same per-iteration copy as the tab loop: each option button answers with its
                // own index, 0 to 3.
                int option = i;
                questionnaire.optionsUI.Add(Make.Button("Option" + i, panel, () => questionnaire.AnswerQuestion(option)).gameObject);
            }
            // Each option button's first child Text, the label Make.Button created, is handed to
            // the scaler in option order.
            scaler.m_TextList = questionnaire.optionsUI.Select(o => o.GetComponentInChildren<Text>()).ToArray();
            Make.Button("NextQuestion", panel, questionnaire.Unlock_QuestionComplete);
            questionnaire.reloadQuestionButton = Make.Button("ReloadQuestion", quiz, questionnaire.reloadQuestion).gameObject;
            GameObject score = questionnaire.scoreUI = Make.Object("Score", quiz);
            questionnaire.correctAnswersImg = Make.Image("CorrectAnswers", score, Color.green);
            questionnaire.incorrectAnswersImg = Make.Image("IncorrectAnswers", score, Color.red);
            questionnaire.doubtAnswersImg = Make.Image("AnsweredQuestions", score, Color.yellow);
            questionnaire.correctAnswersText = Make.Text("CorrectAnswersText", score);
            questionnaire.incorrectAnswersText = Make.Text("IncorrectAnswersText", score);
            questionnaire.doubtAnswersText = Make.Text("AnsweredQuestionsText", score);
            questionnaire.mark = Make.Text("Mark", score);

            GameObject progress = Make.Object("QuestionProgress", canvas);
            var questionProgress = progress.AddComponent<QuestionProgress>();
            // progressBar and questionCounter are set through Serialize because they are private
            // fields.
            Serialize(questionProgress, "progressBar", Make.Image("ProgressBar", progress));
            Serialize(questionProgress, "questionCounter", Make.Text("QuestionCounter", progress));

            // Everything in visualModeObjects belongs to visual mode, and everything in
            // questionModeObjects to question mode.
            Serialize(loader, "visualModeObjects", new List<GameObject> { timeSlider, recordings.gameObject, open.gameObject, pause.gameObject });
            Serialize(loader, "questionModeObjects", new List<GameObject> { quiz, progress, loadQuestionnaire.gameObject });
            Serialize(loader, "AIWaveImage", ai.GetComponent<Image>());
            Serialize(loader, "fileNameText", Make.Text("FileName", canvas));
            // Both of these objects belong to the question-mode group and start hidden.
            quiz.SetActive(false);
            progress.SetActive(false);

            // Icon order: visual mode first, then question mode.
            Make.With<IconPreview>("IconPreview", canvas).icons = new[] { Make.Sprite("visual mode"), Make.Sprite("question mode") };
        }
    }
}
