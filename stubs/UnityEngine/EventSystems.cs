// Stand-in for Unity's UnityEngine.EventSystems: the EventSystem finds the UI elements under the mouse
// pointer each frame, sends pointer enter and exit to them and their parents, and clicks buttons. Elements
// are hit by their screen rectangle (UIBehaviour.screenRect); there is no canvas sorting, so an element
// later in the hierarchy (drawn later) counts as on top.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }

    public abstract class UIBehaviour : MonoBehaviour
    {
        /// <summary>
        /// The element's rectangle in screen pixels, origin bottom-left like Input.mousePosition. In Unity it
        /// comes from the element's RectTransform and canvas; here the scene sets it.
        /// </summary>
        public Rect screenRect;

        /// <summary>Whether the pointer can land on it: an active Graphic that is a raycast target, or an active Selectable.</summary>
        internal bool IsHitBy(Vector2 point) =>
            isActiveAndEnabled && (this is Graphic g ? g.raycastTarget : this is Selectable) && screenRect.Contains(point);

        /// <summary>Every element under the point, topmost (latest in hierarchy order) first.</summary>
        internal static List<UIBehaviour> ElementsUnder(Vector2 point)
        {
            var found = new List<UIBehaviour>();
            foreach (GameObject go in GameObject.All)
                if (go.transform.parent == null) Collect(go.transform, point, found);
            found.Reverse();
            return found;
        }

        static void Collect(Transform t, Vector2 point, List<UIBehaviour> found)
        {
            if (!t.gameObject.activeInHierarchy) return;
            foreach (UIBehaviour element in t.gameObject.GetComponents<UIBehaviour>())
                if (element != null && element.IsHitBy(point)) found.Add(element);
            for (int i = 0; i < t.childCount; i++) Collect(t.GetChild(i), point, found);
        }
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }

        public Vector2 position { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public class EventSystem : UIBehaviour
    {
        static HashSet<GameObject> hovered = NewSet();
        static Selectable pressed;

        /// <summary>The first enabled EventSystem on an active object.</summary>
        public static EventSystem current
        {
            get
            {
                foreach (GameObject go in GameObject.All)
                    if (go.activeInHierarchy)
                        foreach (EventSystem es in go.GetComponents<EventSystem>())
                            if (es != null && es.enabled) return es;
                return null;
            }
        }

        public bool IsPointerOverGameObject() => UIBehaviour.ElementsUnder(Input.mousePosition).Count > 0;

        /// <summary>
        /// Once a frame before Update: pointer exit for objects the pointer left, pointer enter for objects it
        /// reached (the elements under it and all their parents), then a left press and release clicks the topmost
        /// element's nearest Button or Toggle.
        /// </summary>
        internal static void ProcessFrame()
        {
            Vector2 point = Input.mousePosition;
            List<UIBehaviour> under = UIBehaviour.ElementsUnder(point);
            HashSet<GameObject> now = NewSet();
            foreach (UIBehaviour element in under)
                for (Transform t = element.transform; t != null; t = t.parent) now.Add(t.gameObject);
            var data = new PointerEventData(current) { position = point };
            HashSet<GameObject> before = hovered;
            hovered = now;
            foreach (GameObject go in before)
                if (!now.Contains(go) && go != null)
                    Notify<IPointerExitHandler>(go, h => h.OnPointerExit(data));
            foreach (GameObject go in now)
                if (!before.Contains(go))
                    Notify<IPointerEnterHandler>(go, h => h.OnPointerEnter(data));
            // As in Unity, a click is a left press and release over the same Button or Toggle.
            if (Input.GetMouseButtonDown(0)) pressed = under.Count > 0 ? Clickable(under[0].transform) : null;
            if (Input.GetMouseButtonUp(0))
            {
                Selectable released = under.Count > 0 ? Clickable(under[0].transform) : null;
                if (released != null && ReferenceEquals(released, pressed) && released.interactable) Guard(() => released.Press());
                pressed = null;
            }
        }

        static Selectable Clickable(Transform t)
        {
            for (; t != null; t = t.parent)
                foreach (Selectable s in t.gameObject.GetComponents<Selectable>())
                    if (s != null && s.isActiveAndEnabled && (s is Button || s is Toggle)) return s;
            return null;
        }

        static void Notify<T>(GameObject go, Action<T> call) where T : class
        {
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
                if (mb != null && mb.isActiveAndEnabled && mb is T handler) Guard(() => call(handler));
        }

        /// <summary>A handler that throws is logged, and the frame goes on.</summary>
        static void Guard(Action call)
        {
            try { call(); }
            catch (Exception e) { Host.Report(e); }
        }

        internal static void Reset()
        {
            hovered = NewSet();
            pressed = null;
        }

        static HashSet<GameObject> NewSet() => new HashSet<GameObject>(ReferenceEqualityComparer.Instance);
    }
}
