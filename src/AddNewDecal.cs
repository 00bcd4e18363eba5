using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace __FentaLix__
{
    /// <summary>
    /// The "add" tile at the head of the decals list: a click opens the picker of new decals.
    /// </summary>
    public class AddNewDecal : MonoBehaviour, IPointerClickHandler
    {
        /// <summary>
        /// The list that holds this tile, set by DecalsDialog when it builds the list (not serialized:
        /// a blank prefab has nothing to put here).
        /// </summary>
        [NonSerialized]
        public DecalsDialog decalsDialog;

        public void OnPointerClick(PointerEventData eventData)
        {
            if (decalsDialog != null)
            {
                decalsDialog.OpenAddDialog();
            }
        }
    }
}
