using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The host's part: builds the scene, runs the frames and takes the player's commands (show,
    /// click, type, wait, quit), running a frame after each.
    /// </summary>
    public class Host
    {
        public Host()
        {
            Application.quitting += () => Quit = true;
            SceneManager.RegisterScene(GameScene.Build);
            GameScene.Build();
            FrameRunner.RunFrame(0f);
        }

        /// <summary>
        /// Set by the quit command or by the game calling Application.Quit.
        /// </summary>
        public bool Quit { get; private set; }

        public string Execute(string line)
        {
            var words = line.TrimEnd('\r').TrimStart().Split(' ', 3);
            string result;
            switch (words.FirstOrDefault())
            {
                case "show":
                    result = string.Join(Environment.NewLine, Visible().Select(Describe).Where(x => x != null));
                    break;
                case "click" when words.Length > 1:
                    result = Click(words[1], words.Length > 2 && int.TryParse(words[2], out int number) ? number : 1);
                    break;
                case "type" when words.Length > 1:
                    var field = Find<TMP_InputField>(words[1]).FirstOrDefault();
                    if (field != null)
                    {
                        field.text = words.Length > 2 ? words[2] : "";
                    }

                    result = field == null ? $"no input at {words[1]}" : $"typed into {Path(field.gameObject)}";
                    break;
                case "wait" when words.Length > 1:
                    for (double left = double.Parse(words[1], CultureInfo.InvariantCulture); left > 0; left--)
                    {
                        FrameRunner.RunFrame((float)Math.Min(1, left));
                    }

                    return $"waited {words[1]} s";
                case "quit":
                    Quit = true;
                    return "bye";
                default:
                    return "commands: show, click PATH [N], type PATH TEXT, wait SECONDS, quit";
            }

            FrameRunner.RunFrame(0f);
            return result;
        }

        private static string Click(string path, int number)
        {
            var target = Find<MonoBehaviour>(path).Where(x => x is Button || x is Toggle).Skip(number - 1).FirstOrDefault();
            if (target == null)
            {
                return $"no button or toggle at {path}";
            }

            if (target is Button button && !button.interactable)
            {
                return $"{Path(target.gameObject)} is disabled";
            }

            Input.mouseClicked = true;
            if (target is Toggle toggle)
            {
                toggle.isOn = !toggle.isOn;
            }
            else
            {
                ((Button)target).onClick.Invoke();
            }

            return $"clicked {Path(target.gameObject)}";
        }

        private static IEnumerable<T> Find<T>(string path)
        {
            return Visible().Where(x => Path(x) == path || Path(x).EndsWith("/" + path)).Select(x => x.GetComponent<T>()).Where(x => x != null);
        }

        /// <summary>
        /// Every active object of the scene, parents before their children.
        /// </summary>
        private static IEnumerable<GameObject> Visible()
        {
            return SceneManager.GetActiveScene().GetRootGameObjects().SelectMany(Tree).Where(x => x.activeInHierarchy);
        }

        private static IEnumerable<GameObject> Tree(GameObject go)
        {
            return new[] { go }.Concat(Enumerable.Range(0, go.transform.childCount).SelectMany(i => Tree(go.transform.GetChild(i).gameObject)));
        }

        private static string Path(GameObject go)
        {
            var parent = go.transform.parent;
            return parent == null ? go.name : Path(parent.gameObject) + "/" + go.name;
        }

        private static string Describe(GameObject go)
        {
            string path = Path(go);
            return go.GetComponent<TextMeshProUGUI>() is TextMeshProUGUI text ? $"{path}: {text.text}"
                : go.GetComponent<TMP_InputField>() is TMP_InputField input ? $"{path} [input]: {input.text}"
                : go.GetComponent<Button>() is Button button ? $"{path} [button{(button.interactable ? "" : ", disabled")}]"
                : go.GetComponent<Toggle>() is Toggle toggle ? $"{path} [toggle {(toggle.isOn ? "on" : "off")}]"
                : go.GetComponent<Image>() is Image image ? $"{path} [image]: {(image.sprite ? image.sprite.name : "none")}"
                : null;
        }
    }
}
