/*
 * Start wires the title feature: one PlayerManager shared by the title manager and the player
 * list, a saved setting for the local title key, and one title menu. Update ticks that menu each
 * frame and OnDestroy ends the title manager.
 */
using Bowser.Menus;
using Bowser.Settings;
using UnityEngine;

namespace Bowser
{
    /// <summary>
    /// Joins the title feature together in the scene, which sets either the UI or the 3D title view.
    /// </summary>
    public class TitleBootstrap : MonoBehaviour
    {
        public NetworkManager networkManager;
        public AvatarHandler avatarHandler;
        public PlayerListMenuViewData playerListViewData;
        public TitleSelectionMenuUIViewData titleUIViewData;
        public TitleSelectionMenu3DViewData title3DViewData;

        private TitleManager titleManager;
        private TitleSelectionMenuViewController titleMenu;

        private void Start()
        {
            // Saved in PlayerPrefs under avatarTitleKey and empty when nothing was saved, so a
            // pick outlives a restart.
            var avatarTitleKeySetting = new Setting<string>("avatarTitleKey", string.Empty);
            var playerManager = new PlayerManager();
            titleManager = new TitleManager(networkManager, avatarHandler, playerManager, avatarTitleKeySetting).Start();

            var tracking = new TitleTracking();
            var playerList = new PlayerListMenuViewController(playerListViewData, tracking, playerManager, networkManager);
            // Registered after the list has made entries for the players already present.
            titleManager.SetAsPlayerSecondaryInfoProvider(playerList);

            // The 3D menu wins when its data is set; otherwise the UI menu is used.
            titleMenu = title3DViewData != null
                ? new TitleSelection3DViewController(title3DViewData, titleManager, tracking)
                : new TitleSelectionUIViewController(titleUIViewData, titleManager, tracking);
        }

        private void Update()
        {
            titleMenu.Tick();
        }

        private void OnDestroy()
        {
            titleManager.End();
        }
    }
}
