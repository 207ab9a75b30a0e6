using System;

/// <summary>
/// Body of a failed backend request.
/// </summary>
[Serializable]
public class ErrorResponse
{
    public string errorMessage;
}
