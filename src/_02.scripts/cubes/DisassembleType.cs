public enum DisassembleType { Normal, MainCube, MovableCube}
