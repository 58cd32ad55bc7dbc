/// <summary>
/// Player.CycleDriveMode steps through these in order and wraps back to Manual.
/// </summary>
public enum DriveMode
{
    Manual,
    Sync
}
