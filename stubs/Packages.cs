// Stand-ins for Unity's UI, event and scene-loading types, TextMeshPro, Cinemachine and Mirror.
using System;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        private Action _listeners;

        public void AddListener(Action call) => _listeners += call;

        public void Invoke() => _listeners?.Invoke();
    }

    public class UnityEvent<T0>
    {
        private Action<T0> _listeners;

        public void AddListener(Action<T0> call) => _listeners += call;

        public void Invoke(T0 arg0) => _listeners?.Invoke(arg0);
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Toggle : Behaviour
    {
        private bool _isOn;

        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn
        {
            get => _isOn;
            set
            {
                if (_isOn != value)
                {
                    _isOn = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            // The old objects are flagged and the new scene is built at once, while Unity finishes
            // a LoadScene call in the next frame.
            Engine.Objects.ForEach(o => o.destroyed |= !o.kept);
            Engine.Scenes[sceneName]();
        }
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Behaviour
    {
        public string text;
    }
}

namespace Cinemachine
{
    public class CinemachineCameraOffset : UnityEngine.MonoBehaviour
    {
        public UnityEngine.Vector3 m_Offset;
    }
}

namespace Mirror
{
    public class NetworkBehaviour : UnityEngine.MonoBehaviour
    {
    }
}
