/*
 * Controller for the 3D title menu: it wires the paging buttons to the paged list and sends each
 * 3D entry's click to the shared press handler.
 */
using Bowser;
using Bowser.Interaction;
using Bowser.Menus;
using Bowser.UI3D;

public class TitleSelection3DViewController : TitleSelectionMenuViewController
{
    private readonly TitleSelectionMenu3DViewData view3D;

    public TitleSelection3DViewController(TitleSelectionMenu3DViewData pageData, TitleManager titleManager, ITitleTracking tracking) : base(pageData, titleManager, tracking)
    {
        this.view3D = pageData;

        view3D.previousButton.AddOnClicked(view3D.titleListPagedContent.PreviousPage);
        view3D.nextButton.AddOnClicked(view3D.titleListPagedContent.NextPage);
    }

    protected override void SetupTitleEntry(int index, string titleKey, TitleSelectionEntryData entryPrefab)
    {
        base.SetupTitleEntry(index, titleKey, entryPrefab);

        // This reads ViewData, not view3D, because it runs inside the base constructor, before
        // view3D is assigned. Entries that are not 3D get no click handler.
        if (ViewData.titleEntries[index] is TitleSelection3DEntryData entry3d)
        {
            // The explicit interface method can only be reached through an interface reference.
            ITitleSelectionEntryDelegate selectionEntryDelegate = this;
            entry3d.titleButton.AddOnClicked(_ => selectionEntryDelegate.OnTitleEntryPressed(entry3d));
        }
    }

    protected override void EnableEntryButtons(bool active)
    {
        foreach (TitleSelectionEntryData e in view3D.titleEntries)
        {
            e.EnableButton(active);
        }
    }
}
