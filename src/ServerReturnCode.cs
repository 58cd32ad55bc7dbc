/// <summary>
/// The three-digit code that starts each leaderboard answer. Codes below 100 succeed; 100 and
/// above are errors.
/// </summary>
public enum ServerReturnCode
{
    Success = 0,
    SuccessNoData = 1,
    UnknownAction = 100,
    MissingField = 101,
    InvalidField = 102
}
