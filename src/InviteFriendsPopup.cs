/*
 * Shows invite progress toward a weapon unlocked by inviting five friends, along with that
 * weapon's sprite. The send button invites through InviteManager only when the network is
 * reachable, counts each successful invite, and at the fifth grants the weapon and closes. The
 * store button closes the popup and then opens the Bank.
 */
using System.Text;
using UnityEngine;

public class InviteFriendsPopup : GUIPopup
{
    private const string INVITE_KEY = "ui.popup.invitefriend.invitescount";

    [SerializeField] [Header("Invite Friends Popup")]
    private tk2dUIItem sendButton;
    [SerializeField] private tk2dUIItem storeButton;
    
    [SerializeField] private tk2dTextMesh inviteCountsLabel;

    [SerializeField] private tk2dSprite weaponSprite;

    protected override void OnEnable()
    {
        base.OnEnable();

        sendButton.OnClick += SendButton_OnClick;
        storeButton.OnClick += StoreButton_OnClick;

        CalculateInviteCount();

        GUIWeapon weapon = SingletonMonoBehaviour<ContentManager>.Instance.GetWeaponByShopType(GunShopType.Invite);

        weaponSprite.SetSprite(weapon.WeaponSpriteName);
        weaponSprite.CachedTransform.localScale = Vector3.one * weapon.ScaleWeaponOnMenuScreen;
        // Tilts the weapon sprite 45 degrees around the z axis.
        weaponSprite.CachedTransform.localEulerAngles = Vector3.forward * 45;
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        sendButton.OnClick -= SendButton_OnClick;
        storeButton.OnClick -= StoreButton_OnClick;
    }    

    private void CalculateInviteCount()
    {
        StringBuilder sb = new StringBuilder(SingletonMonoBehaviour<LocalisationManager>.Instance.GetTextByKey(INVITE_KEY));
        sb.Append(" ");
        sb.Append(SingletonMonoBehaviour<ProgressManager>.Instance.InviteCount);
        sb.Append("/");
        // The target of 5 is written here and in SendButton_OnClick; both must change together.
        sb.Append(5);

        inviteCountsLabel.text = sb.ToString();
    }

    private void SendButton_OnClick()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            SingletonMonoBehaviour<InviteManager>.Instance.Invite((success) =>
            {
                if (success)
                {
                    SingletonMonoBehaviour<ProgressManager>.Instance.InviteCount++;

                    // Equality means the weapon is granted only on the step that reaches five:
                    // going from 4 to 5 grants it, and going from 5 to 6 does not.
                    if (SingletonMonoBehaviour<ProgressManager>.Instance.InviteCount == 5)
                    {
                        // Grants the first weapon whose BuyType is Invite and marks the gift as
                        // given before closing.
                        SingletonMonoBehaviour<ProgressManager>.Instance.AddNewGun(SingletonMonoBehaviour<ContentManager>.Instance.AllGUIWeapons.Find((item) => { return item.BuyType == GunShopType.Invite; }).GunType);
                        SingletonMonoBehaviour<ProgressManager>.Instance.IsInviteGiftWasGiven = true;

                        Hide();
                    }

                    // The label is refreshed after every successful invite, including the one that
                    // closes the popup.
                    CalculateInviteCount();
                }
            });
        }
        else
        {
            // Without network no invite is attempted; the NoInternet popup is shown over this one.
            GUIManager.ShowPopupOver(PopupType.NoInternet);
        }
    }

    private void StoreButton_OnClick()
    {
        // The Bank state is set in the hide callback, so it switches only after the popup has
        // finished hiding.
        Hide((onFinished) =>
        {
            SingletonMonoBehaviour<GameManager>.Instance.CurrentGameState = GameState.Bank;
        });
    }
}
