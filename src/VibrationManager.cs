/// <summary>
/// Менеджер виброотклика.
/// </summary>
public class VibrationManager : SingletonMonoBehaviour<VibrationManager>
{
    #region MonoBehaviour

    private void Start()
    {

    }
    #endregion

    #region Public

    /// <summary>
    /// Вывод виброотклика в событиях выстрела, хедшота, получения урона
    /// </summary>
    public void PlayVibration(VibrationType vibrationType)
    {
        // Plays only while DebugManager allows vibration; otherwise the call does nothing.
        if (DebugManager.Instance.IsVibrationAvailable)
        {
            LLVibrationManager.PlayVibration(vibrationType);
        }
    }
    #endregion
}
