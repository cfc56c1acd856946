/*
 * Adds one to mission progress each time a platform block raises its collision event, while the
 * component is enabled.
 */
using UnityEngine;

public class PlatformMissionGlobal : MissionBase
{
    protected override void OnEnable()
    {
        base.OnEnable();
        PlatformBlock.OnCollide += PlatformBlock_OnCollide;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        PlatformBlock.OnCollide -= PlatformBlock_OnCollide;
    }

    //Destroy a PLATFORM
    private void PlatformBlock_OnCollide()
    {
        ChangeProgress();
    }
}
