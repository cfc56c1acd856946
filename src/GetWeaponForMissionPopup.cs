/*
 * Points the player to where a given weapon can be obtained. InitPopup has to run before the
 * button is clicked, because the click handler reads the weapon it stores. The click sets
 * GUIManager's scroll target to that weapon's gun type, switches the game to the Bank state for
 * pack weapons or the Menu state for the other listed buy types, then hides the popup.
 */
using UnityEngine;

public class GetWeaponForMissionPopup : GUIPopup
{
    [SerializeField] [Header("Subscribe Popup")]
    private tk2dUIItem getWeaponButton;
    
    [SerializeField] private tk2dSprite weaponSprite;
    
    private GUIWeapon currentGUIWeapon;
    
    protected override void OnEnable()
    {
        base.OnEnable();

        getWeaponButton.OnClick += GetWeaponButton_OnClick;
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        getWeaponButton.OnClick -= GetWeaponButton_OnClick;
    }

    public void InitPopup(GunType inGunType)
    {
        currentGUIWeapon = SingletonMonoBehaviour<ContentManager>.Instance.GetGUIWeaponByType(inGunType);
        weaponSprite.SetSprite(currentGUIWeapon.WeaponSpriteName);
        // The scale is 1x on retina and 2x otherwise, e.g. WeaponScaleInScroll 0.5 gives 0.5 on
        // retina and 1.0 elsewhere.
        weaponSprite.CachedTransform.localScale = Vector3.one * currentGUIWeapon.WeaponScaleInScroll * (tk2dSystem.IsRetina ? 1f : 2f);
    }

    private void GetWeaponButton_OnClick()
    {
        // A BuyType not listed below leaves the scroll target and game state unchanged, but the
        // popup still hides.
        switch (currentGUIWeapon.BuyType)
        {
            case GunShopType.Pack:
                SingletonMonoBehaviour<GUIManager>.Instance.ScrollGunType = currentGUIWeapon.GunType;
                SingletonMonoBehaviour<GameManager>.Instance.CurrentGameState = GameState.Bank;
                break;
            case GunShopType.Premium:
            case GunShopType.Daily:
            case GunShopType.ByAD:
            case GunShopType.Invite:
            case GunShopType.Subscribe:
            case GunShopType.Coins:
            case GunShopType.DiamondMembership:
                SingletonMonoBehaviour<GUIManager>.Instance.ScrollGunType = currentGUIWeapon.GunType;
                SingletonMonoBehaviour<GameManager>.Instance.CurrentGameState = GameState.Menu;
                break;
        }

        Hide((onFinished) =>
        {

        });
    }
}
