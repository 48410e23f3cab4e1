/// <summary>
/// Two-valued result status, where SUCCESS is 0 and FAILURE is 1.
/// </summary>
public enum ResponseStatus
{
    SUCCESS,
    FAILURE
}
