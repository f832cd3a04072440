using UnityEngine;

namespace Bowser.Menus
{
    /// <summary>
    /// Scene data of one hand menu tab; tabId names the tab in tracking events.
    /// </summary>
    public class MenuViewData : MonoBehaviour
    {
        public string tabId;
    }

    public class MenuViewController<T> where T : MenuViewData
    {
        protected T ViewData { get; }

        public MenuViewController(T viewData, IHandMenuTracking tracking)
        {
            ViewData = viewData;
        }
    }

    public interface IHandMenuTracking
    {
    }

    /// <summary>
    /// A label whose text the menus set.
    /// </summary>
    public class TextComponentReference : MonoBehaviour
    {
        public string text;
    }
}
