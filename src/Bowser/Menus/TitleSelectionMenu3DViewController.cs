/*
 * Scene data for the 3D title menu: an entry that turns its Selectable3D's interactability on and
 * off, and view data that adds paging buttons and a paged list for the 3D controller to wire
 * together.
 */
using System;
using Bowser.Interaction;
using Bowser.UI3D;
using UnityEngine;

namespace Bowser.Menus
{
    public class TitleSelection3DEntryData : TitleSelectionEntryData
    {
        public Selectable3D titleButton;

        public Action<RGXR_Device> onTitleEntryPressed;

        public void TriggerTitleEntryPressed(RGXR_Device device)
        {
            onTitleEntryPressed?.Invoke(device);
        }

        public override void EnableButton(bool active)
        {
            titleButton.IsInteractable = active;
        }
    }

    public class TitleSelectionMenu3DViewData : TitleSelectionMenuViewData
    {
        [Header("3D references")]
        public Selectable3D previousButton;
        public Selectable3D nextButton;
        public PagedContentRect titleListPagedContent;
    }
}
