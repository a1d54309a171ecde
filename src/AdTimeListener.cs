/// <summary>
/// A button that ADManager enables or disables when the daily ad count runs out or resets.
/// </summary>
public interface AdTimeListener {
    void OnEnable(bool isEnable);
}
