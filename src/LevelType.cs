public enum LevelType
{
    Tutorial,
    Beginner,
    Intermediate,
    Hard,
    Insane,
    Roam
}
