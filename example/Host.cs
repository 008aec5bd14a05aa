/*
 * Drives the game scenes from text commands: Execute splits a line into words, Run turns the first
 * word into input (a click, a dropdown or slider value, a scroll, a pointer, button or key state,
 * a file dialog answer) and advances the engine's frames, and Report then lists what is visible.
 * Two static fields are shared by every Host. The first, output, collects one command's printout
 * and is cleared at the start of each Execute. The second, shown, remembers the last reported line
 * for each Text, Image, Light and HeadController, so that only changes are printed. A scene load
 * empties shown, so the first report after it prints the whole new scene.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using SimpleFileBrowser;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// Plays Unity's part at run time: takes one typed command, feeds it to the scene as input, runs the
    /// frames and tells what the screen would show: the Texts, Image colours, lights and head states that
    /// changed, scene changes and what the scripts threw.
    /// </summary>
    public class Host
    {
        /// <summary>
        /// Emptied at each Execute and returned at its end; the SceneLoaded handler and Save also
        /// append to it, so their lines land in the current command's reply.
        /// </summary>
        static readonly StringBuilder output = new StringBuilder();
        /// <summary>
        /// Keyed by component and holding the line printed for it at the last report; Report
        /// compares against it to print only changes and the elements that disappeared.
        /// </summary>
        static readonly Dictionary<Component, string> shown = new Dictionary<Component, string>();

        /// <summary>
        /// Registers the scenes before any command runs and subscribes to scene loads; clearing
        /// shown there makes the next report list every element of the new scene as new rather than
        /// as changes.
        /// </summary>
        static Host()
        {
            Scenes.Register();
            Engine.SceneLoaded += (name, built) =>
            {
                output.AppendLine(built ? "scene " + name : "scene " + name + " (empty: it holds no script of this project)");
                shown.Clear();
            };
        }

        public const string Help =
            "commands: load SCENE | click NAME[:k] | choose NAME N | slide NAME V | scroll NAME DY | mouse X Y | press B | release B\n" +
            "          key KEY | wait S | file PATH | cancel | show | save NAME FILE | quit";

        /// <summary>Runs one command line and returns what it printed.</summary>
        public string Execute(string line)
        {
            // Output is static, so clearing it here keeps one command's reply from carrying the
            // previous one's.
            output.Clear();
            // A null separator array splits on any whitespace and empty entries are dropped, so
            // "click   Next" gives two words; a blank line returns before anything runs or any
            // frame passes.
            string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) return "";
            try
            {
                // Only the exception types listed below become an "error:" line, which covers bad
                // numbers, missing words, unknown commands or names, a disabled button and file
                // errors; any other exception leaves Execute uncaught.
                Run(w);
            }
            catch (Exception e) when (e is FormatException || e is OverflowException || e is ArgumentException || e is InvalidOperationException || e is IndexOutOfRangeException || e is IOException)
            {
                output.AppendLine("error: " + e.Message);
            }
            // Script exceptions are caught by Engine.Guard instead and collected in Engine.Errors;
            // they are copied and cleared here so each command reports only its own, and the
            // report below runs even after an error.
            foreach (string error in Engine.Errors) output.AppendLine("exception in " + error);
            Engine.Errors.Clear();
            // Only the literal word show asks for the full listing; every other command prints
            // just the changes.
            Report(w[0] == "show");
            return output.ToString();
        }

        /// <summary>
        /// Invariant culture keeps the decimal point a dot whatever the machine's locale, so "0.5"
        /// parses as 0.5.
        /// </summary>
        static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        static void Frames(int n)
        {
            // Runs at least one frame, so a count of zero or less still advances the game once.
            for (int i = 0; i < Math.Max(n, 1); i++) Engine.Frame();
        }

        void Run(string[] w)
        {
            // A missing word becomes an ArgumentException, which Execute prints as an error
            // together with the help text.
            string Arg(int i) => i < w.Length ? w[i] : throw new ArgumentException("'" + w[0] + "' needs more words; " + Help);
            switch (w[0])
            {
                case "load": // the scene is built at the end of this frame and starts in the next
                    SceneManager.LoadScene(Arg(1));
                    Engine.Frame();
                    break;
                case "click":
                    Button button = Find<Button>(Arg(1));
                    if (!button.interactable) throw new InvalidOperationException(Arg(1) + " is not interactable");
                    // A disabled button is refused before any listener runs; an exception from a
                    // listener is caught by Guard and reported as a script exception, not as an
                    // error.
                    Engine.Guard("click " + Arg(1), button.onClick.Invoke);
                    break;
                case "choose":
                    Dropdown dropdown = Find<Dropdown>(Arg(1));
                    int option = int.Parse(Arg(2), CultureInfo.InvariantCulture);
                    // The option index goes straight into the dropdown's value; its range is not
                    // checked here.
                    Engine.Guard("choose " + Arg(1), () => dropdown.value = option);
                    break;
                case "slide":
                    Slider slider = Find<Slider>(Arg(1));
                    float value = Number(Arg(2));
                    Engine.Guard("slide " + Arg(1), () =>
                    {
                        slider.value = value;
                        // After the value is set, the pointer-up handler registered for this
                        // slider in Scenes.PointerUp, if there is one, runs too, as when a drag
                        // ends.
                        if (Scenes.PointerUp.TryGetValue(slider, out var release)) release();
                    });
                    break;
                case "scroll":
                    IScrollHandler handler = Find<IScrollHandler>(Arg(1));
                    // Only the vertical scroll delta is set: "scroll List -1" passes (0, -1) to
                    // the handler's OnScroll.
                    var scroll = new PointerEventData(EventSystem.current) { scrollDelta = new Vector2(0, Number(Arg(2))) };
                    Engine.Guard("scroll " + Arg(1), () => handler.OnScroll(scroll));
                    break;
                // Pointer and button commands only change input state; scripts see the change in
                // the closing frame that follows the switch.
                case "mouse": Input.SetMousePosition(Number(Arg(1)), Number(Arg(2))); break;
                case "press": Input.SetMouseButton(int.Parse(Arg(1)), true); break;
                case "release": Input.SetMouseButton(int.Parse(Arg(1)), false); break;
                case "key":
                    // The key is down for exactly one frame and released before the closing frame,
                    // so a script polling GetKeyDown sees it once.
                    var key = (KeyCode)Enum.Parse(typeof(KeyCode), Arg(1));
                    Input.SetKey(key, true);
                    Engine.Frame();
                    Input.SetKey(key, false);
                    break;
                // Seconds become frames of Engine.FrameTime each: with 0.05 s, "wait 1" runs 20
                // frames, and "wait 0.01" rounds to 0, which Frames raises to one. This command
                // and the next two return, which skips the closing frame.
                case "wait": Frames((int)Math.Round(Number(Arg(1)) / Engine.FrameTime)); return;
                // Answers a waiting load dialog; FileBrowser, not this code, judges whether the
                // file exists and has an allowed extension.
                case "file": FileBrowser.Answer(Arg(1)); break;
                case "cancel": FileBrowser.Answer(null); break;
                // Clearing shown makes the report after this command treat every element as new;
                // Execute also passes true for a full listing.
                case "show": shown.Clear(); return;
                case "save": Save(Arg(1), Arg(2)); return;
                default: throw new ArgumentException("unknown command '" + w[0] + "'; " + Help);
            }
            // Every command that breaks out of the switch gets one more frame, so effects queued
            // by the input, such as a requested scene load, take place before the report; load
            // therefore runs two frames.
            Engine.Frame();
        }

        /// <summary>The k-th active object of that name ("NAME:k", from 1) that has a T.</summary>
        static T Find<T>(string name)
        {
            // k defaults to 1, the first match.
            int k = 1;
            int colon = name.LastIndexOf(':');
            // Only a colon after the first character splits the name: "Next:2" looks for the
            // second match named Next. If the part after the colon is not a number, TryParse
            // leaves k at 0 and the full name is searched; Skip then skips nothing, as it also
            // does when k is 0.
            if (colon > 0 && int.TryParse(name.Substring(colon + 1), out k)) name = name.Substring(0, colon);
            // Matches keep scene order, and objects without a T are dropped before counting, so k
            // counts only objects that have one.
            T found = Engine.SceneObjects().Where(g => g.name == name).Select(g => g.GetComponent<T>())
                .Where(c => c != null).Skip(k - 1).FirstOrDefault();
            // The message repeats the index only when one above 1 was asked for.
            if (found == null) throw new ArgumentException("no active " + typeof(T).Name + " named " + name + (k > 1 ? ":" + k : ""));
            return found;
        }

        void Save(string name, string file)
        {
            // Only the first active object of that name is examined, unlike Find, which accepts an
            // index.
            GameObject go = Engine.SceneObjects().FirstOrDefault(g => g.name == name);
            // A RawImage's texture is preferred; otherwise the main texture of the renderer's
            // shared material is used, and a missing part anywhere in the chain gives null.
            Texture texture = go?.GetComponent<RawImage>()?.texture ?? go?.GetComponent<Renderer>()?.sharedMaterial?.mainTexture;
            // Only a Texture2D can be encoded to PNG, so any other texture, or none, is refused.
            if (!(texture is Texture2D t)) throw new ArgumentException("no active texture named " + name);
            File.WriteAllBytes(file, t.EncodeToPNG());
            output.AppendLine("saved " + file + " (" + t.width + "x" + t.height + ")");
        }

        static string Colour(Color c)
        {
            // Converting to Color32 scales each channel to a byte, so Color.red prints as
            // #FF0000FF, with alpha last.
            Color32 b = c;
            return "#" + b.r.ToString("X2") + b.g.ToString("X2") + b.b.ToString("X2") + b.a.ToString("X2");
        }

        /// <summary>Prints the active Texts and Images that changed since the last report (all of them for show).</summary>
        static void Report(bool all)
        {
            // Describes every active Text, Image, Light and HeadController as seen now, keyed by
            // component so that two objects with the same name stay apart.
            var now = new Dictionary<Component, string>();
            foreach (GameObject go in Engine.SceneObjects())
            {
                // Line breaks are escaped so that each element stays on one output line.
                foreach (Text t in go.GetComponents<Text>())
                    now[t] = go.name + ": \"" + t.text.Replace("\n", "\\n") + "\"" + (t.fontStyle == FontStyle.Bold ? " (bold)" : "");
                // Sprite and fill are appended only when present: a red Image at half fill reads
                // "Bar colour #FF0000FF fill 0.5".
                foreach (Image i in go.GetComponents<Image>())
                    now[i] = go.name + " colour " + Colour(i.color) + (i.sprite == null ? "" : " sprite " + i.sprite.name) +
                             (i.fillAmount < 1 ? " fill " + i.fillAmount.ToString("0.##", CultureInfo.InvariantCulture) : "");
                foreach (Light l in go.GetComponents<Light>()) now[l] = go.name + " light " + (l.enabled ? "on" : "off");
                foreach (HeadController h in go.GetComponents<HeadController>()) now[h] = go.name + " state " + h.state;
                // Heads appear only in the full listing, named by parent and by their own name;
                // the parent part is empty for a root object.
                if (all && go.tag == "Head") output.AppendLine("  head " + go.transform.parent?.name + "/" + go.name);
            }
            // A line is printed when the listing is full, when the component is new, or when its
            // description differs from the last one.
            foreach (var pair in now)
                if (all || !shown.TryGetValue(pair.Key, out string before) || before != pair.Value) output.AppendLine("  " + pair.Value);
            // Components reported last time but no longer active, whether hidden or gone, get a
            // hidden line.
            foreach (var pair in shown)
                if (!now.ContainsKey(pair.Key)) output.AppendLine("  hidden " + pair.Key.name);
            // The remembered state is replaced rather than merged, so an element that vanishes and
            // then returns is reported again.
            shown.Clear();
            foreach (var pair in now) shown[pair.Key] = pair.Value;
        }
    }
}
