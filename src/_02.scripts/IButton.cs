/// <summary>
/// Implementers must define all four parameterless button callbacks declared here.
/// </summary>
public interface IButton
{
    void OnButtonPressed();
    void OnButtonExit();
    void OnButtonTouch();

    void OnButtonPress();
}
