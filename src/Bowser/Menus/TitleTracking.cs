using UnityEngine;

namespace Bowser.Menus
{
    /// <summary>
    /// The game's title tracking; with no analytics service here each event goes to the log.
    /// </summary>
    public class TitleTracking : ITitleTracking
    {
        public void OnTitleSelected(string tabId, string newKey)
        {
            Debug.Log($"tracking: title selected in {tabId}: '{newKey}'");
        }
    }
}
