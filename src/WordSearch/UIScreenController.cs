using System.Collections.Generic;
using UnityEngine;

namespace WordSearch
{
    /// <summary>
    /// Shows one of its screens at a time, the first one at start.
    /// </summary>
    public class UIScreenController : SingletonComponent<UIScreenController>
    {
        public List<UIScreen> screens;

        private UIScreen currentScreen;

        void Start()
        {
            foreach (UIScreen screen in screens)
            {
                screen.Initialize();
                screen.gameObject.SetActive(false);
            }
            Show(screens[0].id);
        }

        /// <summary>
        /// Shows the screen with the given id, hides the one before, and hands the data to it.
        /// </summary>
        public void Show(string id, bool back = false, bool immediate = false, bool overlay = false, System.Action onShown = null, string data = "")
        {
            if (currentScreen != null)
            {
                currentScreen.gameObject.SetActive(false);
            }
            currentScreen = screens.Find(screen => screen.id == id);
            currentScreen.gameObject.SetActive(true);
            currentScreen.OnShowing(data);
        }
    }
}
