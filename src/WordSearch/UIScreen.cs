using UnityEngine;

namespace WordSearch
{
    /// <summary>
    /// A screen that UIScreenController shows by its id.
    /// </summary>
    public class UIScreen : MonoBehaviour
    {
        public string id;

        public virtual void Initialize()
        {
        }

        public virtual void OnShowing(string data)
        {
        }
    }
}
