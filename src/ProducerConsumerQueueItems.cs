/// <summary>
/// Represents a general, parameterless queue item.
/// </summary>
public struct GeneralParameterlessQueueItem
{
    public GeneralParameterlessQueueItemMethod Method;

    /// <summary>
    /// Returns a new object with the values set.
    /// </summary>
    public static GeneralParameterlessQueueItem Create(GeneralParameterlessQueueItemMethod Method)
    {
        GeneralParameterlessQueueItem Response;

        Response.Method = Method;

        return Response;
    }

    /// <summary>
    /// Performs this task.
    /// </summary>
    public void Execute()
    {
        // A default item has a null Method, so executing it does nothing.
        if (Method != null)
            Method();
    }
}

/// <summary>
/// Represents a "RequestAICommands" queue item.
/// </summary>
public struct RequestAICommandsQueueItem
{
    public GameCommand[] Args;

    /// <summary>
    /// Returns a new object with the values set.
    /// </summary>
    public static RequestAICommandsQueueItem Create(GameCommand[] Args)
    {
        RequestAICommandsQueueItem Response;

        Response.Args = Args;

        return Response;
    }

    /// <summary>
    /// Performs this task.
    /// </summary>
    public void Execute()
    {
        // Each command is sent to the game in array order; a null or empty batch submits nothing.
        if (Args != null)
        {
            for (int i = 0; i < Args.Length; i++)
                Game.Instance.RequestGameCommand(Args[i]);
        }
    }
}
