/*
 * UI-button version of the title menu: each entry's Button click passes the entry to its delegate,
 * and the controller turns every entry's interactability on and off during the selection cooldown.
 */
using UnityEngine;
using UnityEngine.UI;
using Bowser.Menus;

namespace Bowser.Menus
{
    public class TitleSelectionUIEntryData : TitleSelectionEntryData
    {
        [Header("UI references")]
        public Button titleButton = null;

        public override void Setup(int index, string titleKey, ITitleSelectionEntryDelegate titleSelectionEntryDelegate)
        {
            base.Setup(index, titleKey, titleSelectionEntryDelegate);
            // The listener passes the entry itself, so the delegate learns which title was
            // pressed.
            titleButton.onClick.AddListener(() => OnTitleEntryPressed(this));
        }

        public override void EnableButton(bool active)
        {
            titleButton.interactable = active;
        }
    }

    public class TitleSelectionUIViewController : TitleSelectionMenuViewController
    {
        private readonly TitleSelectionMenuUIViewData viewUI;

        public TitleSelectionUIViewController(TitleSelectionMenuUIViewData pageData, TitleManager titleManager, ITitleTracking tracking) : base(pageData, titleManager, tracking)
        {
            viewUI = pageData;

            foreach (TitleSelectionEntryData e in pageData.titleEntries)
            {
                // The cast throws InvalidCastException if the prefab produced a non-UI entry, so a
                // mismatched prefab fails at construction.
                _ = (TitleSelectionUIEntryData)e;
            }
        }

        protected override void EnableEntryButtons(bool active)
        {
            foreach (TitleSelectionEntryData e in viewUI.titleEntries)
            {
                e.EnableButton(active);
            }
        }
    }
}
