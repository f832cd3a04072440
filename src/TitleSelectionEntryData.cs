/*
 * Base for one row in the title list: Setup stores its index, key and delegate, and presses are
 * passed on to that delegate.
 */
using Bowser.Menus;
using UnityEngine;

public abstract class TitleSelectionEntryData : MonoBehaviour
{
    private ITitleSelectionEntryDelegate titleSelectionEntryDelegate;

    public TextComponentReference titleLabel;
    public GameObject selectedMarker;

    [Header("Filled in runtime")] public int index;
    public string titleKey;

    public virtual void Setup(int index, string titleKey, ITitleSelectionEntryDelegate titleSelectionEntryDelegate)
    {
        this.index = index;
        this.titleKey = titleKey;
        this.titleSelectionEntryDelegate = titleSelectionEntryDelegate;
    }

    public void OnTitleEntryPressed(TitleSelectionEntryData entry)
    {
        // Throws NullReferenceException if Setup has not run, since the delegate is set only
        // there.
        titleSelectionEntryDelegate.OnTitleEntryPressed(entry);
    }

    public virtual void EnableButton(bool active)
    {
    }
}
