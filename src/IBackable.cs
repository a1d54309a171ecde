/// <summary>
/// A scene controller that the back key pops from BackKeyManager's stack.
/// </summary>
public interface IBackable {
    void OnBack();
}
