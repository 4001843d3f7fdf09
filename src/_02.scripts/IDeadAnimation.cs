/// <summary>
/// Declares one parameterless method, PlayDeadAnimation, for implementers to define.
/// </summary>
public interface IDeadAnimation    {
    void PlayDeadAnimation();
}
