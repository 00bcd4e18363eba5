/*
 * Fills an avatar and name panel in one of three modes: the local user, the hopping opponent, or
 * values passed in by the caller. User mode shows the Facebook name and picture when logged in,
 * first from a local copy and then from a download, and otherwise shows "YOU". Opponent mode uses
 * the online opponent's Facebook avatar and username when present, and otherwise a bot's avatar
 * and translated name looked up by hoppingOponentID.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
using Lean.Localization;


public class ProfilePanelView : MonoBehaviour {

    public bool isUser;

    [SerializeField]
    private Image _defaultUserImage;
    [SerializeField]
    private RawImage _fbUserImage;
    [SerializeField]
    private Text _fbUserNameText;

    public bool isHoppingOponent;
    ISettingsAssistant _settingAssistant;

    public bool updateInAwake;


    public void Awake() {
        _settingAssistant = AssistantLocator.Get<ISettingsAssistant>();

        // Only when updateInAwake is set; other panels wait for an explicit UpdateSocialInfo call.
        if (updateInAwake) {
            UpdateSocialInfo();
        }

    }

    public void UpdateSocialInfo(Sprite avatar = null, string name = "") {

        // isUser is checked before isHoppingOponent, so it wins when both are set; avatar and name
        // are used only when both are false.
        if (isUser) {
            UpdateUserInfo();
        } else if (isHoppingOponent){
            if (GameEventsManager.ins.onlineOpponentData != null) {
                WWWTextureLoader.Create().LoadFacebookAvatar(GameEventsManager.ins.onlineOpponentData.fbid,
                    (Texture2D texture2D) => {
                        _fbUserImage.enabled = true;
                        _fbUserImage.texture = texture2D;
                        _defaultUserImage.enabled = false;
                    });

                _fbUserNameText.text = GameEventsManager.ins.onlineOpponentData.Username;
            } else {
                _defaultUserImage.sprite = BotsManager.ins.GetBotAvatar(GameEventsManager.ins.hoppingOponentID);
                string botNameKey = BotsManager.ins.GetBotInfo(GameEventsManager.ins.hoppingOponentID).Name;
                _fbUserNameText.text = LeanLocalization.GetTranslationText(botNameKey);
            }

        } else {
            _defaultUserImage.sprite = avatar;
            _fbUserNameText.text = name;
        }
    }

    public void UpdateUserInfo() {
        // When not logged in, the Facebook image stays hidden and the name stays "YOU".
        _fbUserImage.enabled = FB.IsLoggedIn;
        _fbUserNameText.text = "YOU";
        if (FB.IsLoggedIn) {
            _fbUserImage.enabled = true;

            var localProfileImage = WWWTextureLoader.Create().LoadLocalTextureByFBID(_settingAssistant.Facebook_ID);

            _fbUserNameText.text = _settingAssistant.FBPlayerData.name;

            // A cached local texture is shown at once, and the later download replaces it.
            if (localProfileImage != null) {
                _fbUserImage.texture = localProfileImage;
            }

            WWWTextureLoader.Create().LoadFacebookAvatar(_settingAssistant.Facebook_ID,
            (Texture2D texture2D) => {
                _fbUserImage.texture = texture2D;
            });

            _fbUserImage.SetAllDirty();
        }
    }
}
