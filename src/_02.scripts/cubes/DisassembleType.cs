/// <summary>
/// Three cube kinds; NormalCube is 0, so it is the default.
/// </summary>
public enum DisassembleType { NormalCube, MainCube, MovableCube}
