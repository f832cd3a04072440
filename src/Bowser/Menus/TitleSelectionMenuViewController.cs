/*
 * Builds the title selection list and applies the player's choice. The constructor creates one
 * entry per title key, with index 0 as the none entry, and marks the entry that matches the stored
 * key. A press arrives through the delegate interface. It moves the marker, saves the key through
 * TitleManager, reports it to tracking and starts a cooldown that disables the buttons. Tick
 * counts that cooldown down and enables the buttons again. Subclasses decide how buttons are
 * enabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Bowser.Menus;
using Fidelity.Localization;

namespace Bowser.Menus
{
    public class TitleSelectionMenuViewData : MenuViewData
    {
        [Header("References")]
        public TitleSelectionEntryData titleEntryPrefab;
        public Transform entriesParent;
        public Vector3 entryScale = new Vector3(1, 1, 1);

        public string[] titleKeys;

        /// <summary>
        /// SetupTitleEntry fills this list in key order, so position i holds the entry for
        /// titleKeys[i].
        /// </summary>
        [System.NonSerialized] public List<TitleSelectionEntryData> titleEntries = new List<TitleSelectionEntryData>();
        [System.NonSerialized] public TitleSelectionEntryData noneEntry;
        public TextComponentReference currentTitleLabel;

        [Header("Settings")]
        public float coolDownTitleSelectDuration;

        [System.NonSerialized] public TitleSelectionEntryData lastSelectedEntryData;
        [System.NonSerialized] public float timeSinceLastTitleSelected;
        [System.NonSerialized] public bool onCooldown;
    }

    public class TitleSelectionMenuViewController : MenuViewController<TitleSelectionMenuViewData>, ITitleSelectionEntryDelegate
    {
        private readonly ITitleTracking titleTracking;
        private readonly TitleSelectionMenuViewData pageData;
        private readonly TitleManager titleManager;

        public TitleSelectionMenuViewController(TitleSelectionMenuViewData pageData, TitleManager titleManager, ITitleTracking tracking) : base(pageData, tracking)
        {
            this.pageData = pageData;
            titleTracking = tracking;
            this.titleManager = titleManager;

            // Setup all entries prefabs with their info
            for (int i = 0; i < pageData.titleKeys.Length; i++)
            {
                SetupTitleEntry(i, pageData.titleKeys[i], pageData.titleEntryPrefab);
            }

            string currentTitleKey = titleManager.GetTitleKey();
            // Example: with keys {none, hero, chef} and the stored key chef, this gives 2 and
            // marks titleEntries[2]. A stored key that is not in the array gives -1 and falls back
            // to the none entry.
            int currentIndex = Array.IndexOf(pageData.titleKeys, currentTitleKey);

            pageData.currentTitleLabel.text = Locale.Instance.GetString(currentTitleKey);

            pageData.lastSelectedEntryData = currentIndex < 0 ? pageData.noneEntry : pageData.titleEntries[currentIndex];

            pageData.lastSelectedEntryData.selectedMarker.SetActive(true); // Set the current one as selected
        }

        /// <summary>
        /// This method is virtual and is called from the base constructor, so an override runs
        /// before the subclass constructor body has assigned its own fields.
        /// </summary>
        protected virtual void SetupTitleEntry(int index, string titleKey, TitleSelectionEntryData entryPrefab)
        {
            // Instantiate entry and add it to list
            TitleSelectionEntryData entryData = UnityEngine.Object.Instantiate(entryPrefab);
            pageData.titleEntries.Add(entryData);

            // Special case where index = 0, it's the None entry
            if (index == 0)
            {
                pageData.noneEntry = entryData;
            }

            // Setup entry
            entryData.transform.SetParent(pageData.entriesParent);
            entryData.transform.localScale = pageData.entryScale;
            entryData.Setup(index, titleKey, this);

            entryData.titleLabel.text = Locale.Instance.GetString(titleKey);
        }

        void ITitleSelectionEntryDelegate.OnTitleEntryPressed(TitleSelectionEntryData entry)
        {
            // Pressing the entry that is already selected, or pressing before Tick ends the
            // cooldown, does nothing.
            if (entry != pageData.lastSelectedEntryData && !pageData.onCooldown)
            {
                pageData.lastSelectedEntryData.selectedMarker.SetActive(false);

                entry.selectedMarker.SetActive(true);

                string titleKey = entry.titleKey;

                // The none entry saves an empty key instead of its own titleKey, so the label, the
                // setting and tracking all receive that empty key.
                if (entry == pageData.noneEntry)
                {
                    titleKey = string.Empty;
                }

                pageData.currentTitleLabel.text = Locale.Instance.GetString(titleKey);

                // The buttons stay disabled until Tick sees that the cooldown has passed.
                pageData.onCooldown = true;
                EnableEntryButtons(false);

                titleManager.SetTitleKey(titleKey);
                titleTracking.OnTitleSelected(ViewData.tabId, titleKey);

                // This is set last so the next press can clear this entry's marker.
                pageData.lastSelectedEntryData = entry;
            }
        }

        protected virtual void EnableEntryButtons(bool active)
        {
        }

        public void Tick()
        {
            // Tick must be called every frame, because nothing else ends the cooldown. Example:
            // with a duration of 1 and 0.5 s frames, the timer reads 0.5, then 1.0 (not greater),
            // then 1.5, which enables the buttons again and resets the timer to 0.
            if (pageData.onCooldown)
            {
                pageData.timeSinceLastTitleSelected += Time.deltaTime;

                if (pageData.timeSinceLastTitleSelected > pageData.coolDownTitleSelectDuration)
                {
                    EnableEntryButtons(true);
                    pageData.timeSinceLastTitleSelected = 0;
                    pageData.onCooldown = false;
                }
            }
        }
    }

    public interface ITitleTracking : IHandMenuTracking
    {
        void OnTitleSelected(string tabId, string newKey);
    }

    public interface ITitleSelectionEntryDelegate
    {
        void OnTitleEntryPressed(TitleSelectionEntryData entry);
    }
}

namespace Bowser.Menus
{
    public class TitleSelectionMenuUIViewData : TitleSelectionMenuViewData
    {
    }
}
