// Stand-in for the engine's events (UnityEngine.Events: UnityEvent, UnityAction) and UI module (UnityEngine.UI:
// Image, Text, Button, Toggle, ToggleGroup, Slider, Scrollbar). Events hold persistent calls (wired in a prefab,
// remapped by Instantiate) called before runtime listeners (AddListener); RemoveAllListeners drops the latter.
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase
    {
        readonly List<(Object target, MethodInfo method)> calls = new List<(Object, MethodInfo)>();
        readonly List<Delegate> listeners = new List<Delegate>();

        internal abstract int Arity { get; }
        internal void AddCall(Object target, MethodInfo method) => calls.Add((target, method));
        protected void Add(Delegate listener) => listeners.Add(listener);
        public void RemoveAllListeners() => listeners.Clear();

        protected void Call(params object[] args)
        {
            foreach (var (target, method) in calls.ToArray())
                if (target != null) Run(() => method.Invoke(target, args.Take(method.GetParameters().Length).ToArray()));
            foreach (Delegate d in listeners.ToArray()) Run(() => d.DynamicInvoke(args));
        }

        static void Run(Func<object> call)
        {
            try { call(); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Throw(e.InnerException); }
        }

        internal UnityEventBase Copy(Dictionary<Object, Object> map)
        {
            var e = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (var (target, method) in calls) e.calls.Add((map.TryGetValue(target, out Object t) ? t : target, method));
            return e;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        internal override int Arity => 0;
        public void AddListener(UnityAction call) => Add(call);
        public void Invoke() => Call();
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        internal override int Arity => 1;
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void Invoke(T0 arg0) => Call(arg0);
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        internal override int Arity => 2;
        public void AddListener(UnityAction<T0, T1> call) => Add(call);
        public void Invoke(T0 arg0, T1 arg1) => Call(arg0, arg1);
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : MonoBehaviour
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        /// <summary>
        /// fillAmount is a plain field with no clamping, whereas Unity's Image clamps it to 0..1.
        /// </summary>
        public float fillAmount = 1;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class ToggleGroup : MonoBehaviour { }

    // Turning a toggle on turns off the other toggles of its group (found below the group's object).
    public class Toggle : Selectable
    {
        public ToggleGroup group;
        bool on;

        /// <summary>
        /// Setting isOn raises no event, unlike Unity's Toggle, which invokes onValueChanged. Other
        /// toggles are found as children of the group's object, while Unity's ToggleGroup uses the
        /// toggles registered with it.
        /// </summary>
        public bool isOn
        {
            get => on;
            set
            {
                on = value;
                if (value && group != null)
                    foreach (Toggle t in group.GetComponentsInChildren<Toggle>(true))
                        if (t != this && t.group == group) t.on = false;
            }
        }
    }

    public class Slider : Selectable
    {
        float v;
        /// <summary>
        /// The value is clamped to a fixed 0..1 with no onValueChanged, unlike Unity's Slider,
        /// which clamps to minValue..maxValue and raises onValueChanged.
        /// </summary>
        public float value { get => v; set => v = Math.Clamp(value, 0f, 1f); }
    }

    public class Scrollbar : Selectable
    {
        float v;
        public float value { get => v; set => v = Math.Clamp(value, 0f, 1f); }
    }
}
