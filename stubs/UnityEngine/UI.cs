// Stand-in for Unity's UI and TextMesh Pro packages: nothing is drawn, the host reads and clicks.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        [SerializeField] private UnityEvent m_OnClick = new UnityEvent();
        [SerializeField] private bool m_Interactable = true;

        public UnityEvent onClick => m_OnClick;

        public bool interactable
        {
            get => m_Interactable;
            set => m_Interactable = value;
        }
    }

    /// <summary>
    /// Turning one on turns the others of its group off first.
    /// </summary>
    public class Toggle : MonoBehaviour
    {
        [SerializeField] private bool m_IsOn;
        [SerializeField] private UnityEvent<bool> m_OnValueChanged = new UnityEvent<bool>();

        public ToggleGroup group;

        public UnityEvent<bool> onValueChanged => m_OnValueChanged;

        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value)
                {
                    return;
                }

                // Turning a toggle off always succeeds here, and this ToggleGroup has no
                // allowSwitchOff. In Unity a group that does not allow switching off keeps its
                // last toggle on.
                m_IsOn = value;
                if (value && group)
                {
                    foreach (Toggle other in FindObjectsOfType<Toggle>())
                    {
                        if (other != this && other.group == group)
                        {
                            other.isOn = false;
                        }
                    }
                }

                m_OnValueChanged.Invoke(value);
            }
        }
    }

    public class ToggleGroup : MonoBehaviour
    {
    }

    public class Image : MonoBehaviour
    {
        [SerializeField] private Sprite m_Sprite;

        public Sprite sprite
        {
            get => m_Sprite;
            set => m_Sprite = value;
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.MonoBehaviour
    {
        [UnityEngine.SerializeField] private string m_text = "";

        public string text
        {
            get => m_text;
            set => m_text = value;
        }
    }

    /// <summary>
    /// Setting the text fires onValueChanged when it changes.
    /// </summary>
    public class TMP_InputField : UnityEngine.MonoBehaviour
    {
        [UnityEngine.SerializeField] private string m_Text = "";
        [UnityEngine.SerializeField] private UnityEvent<string> m_OnValueChanged = new UnityEvent<string>();

        public UnityEvent<string> onValueChanged => m_OnValueChanged;

        public string text
        {
            get => m_Text;
            set
            {
                if (m_Text != value)
                {
                    m_Text = value;
                    m_OnValueChanged.Invoke(value);
                }
            }
        }
    }
}
