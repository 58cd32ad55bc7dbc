public enum VehicleType
{
    Small,
    Medium,
    Large
}
