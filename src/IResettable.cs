/// <summary>
/// Reset by the round countdown once the level's map is loaded.
/// </summary>
public interface IResettable
{
    void Reset();
}
