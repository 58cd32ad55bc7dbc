public enum FailType
{
    Crash,
    TooCloseToVessel
}
