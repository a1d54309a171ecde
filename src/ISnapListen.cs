/// <summary>
/// Told by SnapScrollView which page it snapped to.
/// </summary>
public interface ISnapListen {
    void OnListen(int idx);
}
