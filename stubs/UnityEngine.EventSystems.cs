// Stand-in for Unity's event system (UnityEngine.EventSystems): only the selection, which the host's input drives.
using System.Linq;

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }

    public interface ISelectHandler
    {
        void OnSelect(BaseEventData eventData);
    }

    public interface IDeselectHandler
    {
        void OnDeselect(BaseEventData eventData);
    }

    public class EventSystem
    {
        public static EventSystem current { get; internal set; } = new EventSystem();
        GameObject selected;

        // Sends OnDeselect to the old selection, then OnSelect to the new one.
        public void SetSelectedGameObject(GameObject selection)
        {
            if (selection == selected) return;
            if (selected)
                foreach (IDeselectHandler handler in selected.GetComponents<IDeselectHandler>()) handler.OnDeselect(new BaseEventData());
            selected = selection;
            if (selected)
                foreach (ISelectHandler handler in selected.GetComponents<ISelectHandler>()) handler.OnSelect(new BaseEventData());
        }
    }
}
