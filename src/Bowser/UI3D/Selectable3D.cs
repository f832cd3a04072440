using System;
using Bowser.Interaction;
using UnityEngine;

namespace Bowser.UI3D
{
    /// <summary>
    /// A 3D button; a click from a device reaches the listeners only while it is interactable.
    /// </summary>
    public class Selectable3D : MonoBehaviour
    {
        private Action<RGXR_Device> onClicked;

        public bool IsInteractable { get; set; } = true;

        public void AddOnClicked(Action<RGXR_Device> listener)
        {
            onClicked += listener;
        }

        public void AddOnClicked(Action listener)
        {
            onClicked += _ => listener();
        }

        public void Click(RGXR_Device device)
        {
            if (IsInteractable)
            {
                onClicked?.Invoke(device);
            }
        }
    }

    /// <summary>
    /// Shows the children of content one page at a time, from the first frame they exist.
    /// </summary>
    public class PagedContentRect : MonoBehaviour
    {
        public Transform content;
        public int itemsPerPage = 3;

        private int currentPage;

        private void Update()
        {
            ShowCurrentPage();
        }

        public void PreviousPage()
        {
            if (currentPage > 0)
            {
                currentPage--;
            }
            ShowCurrentPage();
        }

        public void NextPage()
        {
            if ((currentPage + 1) * itemsPerPage < content.childCount)
            {
                currentPage++;
            }
            ShowCurrentPage();
        }

        private void ShowCurrentPage()
        {
            for (int i = 0; i < content.childCount; i++)
            {
                content.GetChild(i).gameObject.SetActive(i / itemsPerPage == currentPage);
            }
        }
    }
}
