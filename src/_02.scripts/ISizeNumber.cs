/// <summary>
/// Declares one method, SetNumber, that receives a float value.
/// </summary>
public interface ISizeNumber
{
    void SetNumber(float number);
}
