using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ColorJump.Example {
    /// <summary>
    /// The start: does Unity's part. It registers the scenes, boots the first one, runs the frame loop and
    /// turns typed lines into input.
    /// </summary>
    public static class Program {
        public static void Main() {
            Boot();
            string line;
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null) {
                Run(line);
            }
            Application.Quit();
        }

        public static void Boot() {
            Scenes.Register();
            Engine.Boot();
            Engine.Run(1f);
        }

        /// <summary>
        /// Runs one typed command; unknown commands and names are reported and change nothing.
        /// </summary>
        public static void Run(string line) {
            string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) {
                return;
            }
            Console.WriteLine("> " + line.Trim());
            string arg = words.Length > 1 ? words[1] : null;
            Vector2 center = new Vector2(Screen.width / 2f, Screen.height / 2f);
            switch (words[0]) {
                case "click":
                    GameObject target = Find(line.Trim().Substring(5).Trim());
                    if (target != null) {
                        PointerEventData data = new PointerEventData(null);
                        ExecuteEvents.Execute(target, data, ExecuteEvents.pointerDownHandler);
                        ExecuteEvents.Execute(target, data, ExecuteEvents.pointerUpHandler);
                        ExecuteEvents.Execute(target, data, ExecuteEvents.pointerClickHandler);
                    }
                    Engine.Step();
                    break;
                case "drag":
                    float dx = float.Parse(arg, CultureInfo.InvariantCulture);
                    Input.SetPointer(center, true);
                    for (int i = 1; i <= 10; i++) {
                        Input.SetPointer(center + new Vector2(dx * i / 10f, 0f), true);
                    }
                    Input.SetPointer(center + new Vector2(dx, 0f), false);
                    Engine.Run(0.25f);
                    break;
                case "tap":
                    Input.SetPointer(center, true);
                    Input.SetPointer(center, false);
                    Engine.Run(0.05f);
                    break;
                case "key":
                    Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
                    Engine.Step();
                    break;
                case "type":
                    InputField field = Find(arg)?.GetComponent<InputField>();
                    if (field != null) {
                        field.text = words.Length > 2 ? words[2] : string.Empty;
                        field.onEndEdit.Invoke(field.text);
                    }
                    Engine.Step();
                    break;
                case "wait":
                    Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture));
                    break;
                case "pause":
                case "resume":
                    Engine.SetApplicationPaused(words[0] == "pause");
                    Engine.Step();
                    break;
                case "screen":
                    foreach (Canvas canvas in UnityEngine.Object.FindObjectsOfType<Canvas>().Where(c => c.isRootCanvas)) {
                        Print(canvas.transform, 0);
                    }
                    break;
                case "quit":
                    Application.Quit();
                    break;
                default:
                    Console.WriteLine("Unknown command: " + words[0]);
                    break;
            }
        }

        /// <summary>
        /// The active object of that name, else the button showing that caption; "NAME#2" picks the second match.
        /// </summary>
        private static GameObject Find(string name) {
            string[] parts = name.Split('#');
            int index = parts.Length > 1 ? int.Parse(parts[1]) - 1 : 0;
            GameObject[] active = Engine.GameObjects.Where(g => g.activeInHierarchy).ToArray();
            GameObject[] named = active.Where(g => g.name == parts[0]).ToArray();
            if (named.Length == 0) {
                named = active.Where(g => g.GetComponent<Button>() != null && g.GetComponentInChildren<Text>()?.text == parts[0]).ToArray();
            }
            GameObject found = named.ElementAtOrDefault(index);
            if (found == null) {
                Console.WriteLine("No active object named " + name);
            }
            return found;
        }

        private static void Print(Transform t, int depth) {
            CanvasGroup group = t.GetComponent<CanvasGroup>();
            if (!t.gameObject.activeInHierarchy || group != null && group.alpha <= 0f) {
                return;
            }
            string text = t.GetComponent<Text>()?.text ?? t.GetComponent<InputField>()?.text;
            Toggle toggle = t.GetComponent<Toggle>();
            Console.WriteLine(new string(' ', depth * 2) + t.name + (text != null ? ": " + text : "") + (toggle != null ? (toggle.isOn ? " [on]" : " [off]") : ""));
            foreach (Transform child in t) {
                Print(child, depth + 1);
            }
        }
    }
}
