/*
 * Creates the GameObjects, components and assets that scenes are assembled from. Every method here
 * that creates a GameObject does so through Object, which names it, optionally parents it and sets
 * its local position. With adds one component to such an object, and Text, Image, Button and
 * Dropdown configure that component further; Button also nests a Text child under its own object.
 * Texture and Sprite make standalone assets, and Prefab passes a finished object to
 * Engine.MakeAsset and returns it so the call can sit inside an assignment.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Player
{
    /// <summary>Builds the blank objects a scene is made of: UI parts, prefabs and placeholder art.</summary>
    public static class Make
    {
        public static GameObject Object(string name, GameObject parent = null, float x = 0, float y = 0)
        {
            var go = new GameObject(name);
            // Parenting happens before the position is set, so x and y are relative to the parent:
            // Object("Chart", canvas, 450, 320) sits 450, 320 from the canvas. Without a parent
            // they are world coordinates. z is always 0.
            if (parent != null) go.transform.SetParent(parent.transform);
            go.transform.localPosition = new Vector3(x, y, 0);
            return go;
        }

        public static T With<T>(string name, GameObject parent = null) where T : Component =>
            Object(name, parent).AddComponent<T>();

        public static Text Text(string name, GameObject parent, string text = "")
        {
            var t = With<Text>(name, parent);
            t.text = text;
            return t;
        }

        public static Image Image(string name, GameObject parent, Color? color = null)
        {
            var image = With<Image>(name, parent);
            // A null colour gives white.
            image.color = color ?? Color.white;
            return image;
        }

        /// <summary>A button with an Image and a child Text that shows its name.</summary>
        public static Button Button(string name, GameObject parent, params UnityAction[] onClick)
        {
            var go = Object(name, parent);
            go.AddComponent<Image>();
            var button = go.AddComponent<Button>();
            // The label is a child named after the button and showing that same name, so
            // Button("Exit", …) gets a child "Exit" reading "Exit". Callers find it later with
            // GetComponentInChildren<Text>().
            Text(name, go, name);
            // Listeners run in argument order. With no arguments the button starts with no
            // listener, and callers can add one after creating a component on it.
            foreach (UnityAction action in onClick) button.onClick.AddListener(action);
            return button;
        }

        public static Dropdown Dropdown(string name, GameObject parent, params string[] options)
        {
            var dropdown = With<Dropdown>(name, parent);
            // The option list is replaced, so list position is the index that onValueChanged
            // reports: the first option is 0.
            dropdown.options = options.Select(o => new Dropdown.OptionData(o)).ToList();
            return dropdown;
        }

        /// <summary>
        /// The sprite carries only a name, no texture.
        /// </summary>
        public static Sprite Sprite(string name) => new Sprite { name = name };

        public static GameObject Prefab(GameObject go)
        {
            Engine.MakeAsset(go);
            return go;
        }

        /// <summary>A placeholder texture of one colour.</summary>
        public static Texture2D Texture(int size, Color color)
        {
            // Fills size × size pixels one at a time, so the cost grows with the square of size:
            // 256 gives 65,536 SetPixel calls.
            var t = new Texture2D(size, size) { name = "blank" };
            for (int y = 0; y < size; y++)
                for (int x = 0; x < size; x++) t.SetPixel(x, y, color);
            return t;
        }

        public static Camera Camera(Vector3 position, float fieldOfView)
        {
            var camera = With<Camera>("Main Camera");
            // The "MainCamera" tag is what Unity's Camera.main looks up.
            camera.tag = "MainCamera";
            camera.transform.position = position;
            camera.fieldOfView = fieldOfView;
            return camera;
        }
    }
}
