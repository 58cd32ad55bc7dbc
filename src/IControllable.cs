using UnityEngine;

/// <summary>
/// Something the Player steers.
/// </summary>
public interface IControllable
{
    bool Enabled { get; set; }
    bool RegisterPlayerInput { get; set; }
    Transform TransformComponent { get; }
    float FuelUsed { get; }
}
