/*
 * Copies already formatted strings into the text fields of a cloud save summary.
 */
using UnityEngine;
using UnityEngine.UI;

public class CloudManagerView : MonoBehaviour {
    public Text levelText, respectText, moneyText, goldText, carsCountText, syncDateText;

    public void UpdateView(string level, string respect, string money, string gold, string carsCount, string syncDate = "") {
        levelText.text = level;
        respectText.text = respect;
        moneyText.text = money;
        goldText.text = gold;
        carsCountText.text = carsCount;
        // The sync date field is optional, so views without it still accept the call, and a
        // missing syncDate argument shows as empty text.
        if (syncDateText != null) {
            syncDateText.text = syncDate;
        }
    }
}
