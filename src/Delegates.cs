/// <summary>
/// Declares two callback signatures: a toggle handler that returns bool, and a parameterless queued
/// action.
/// </summary>
public delegate bool ZenmevelToggleChangedDelegate(bool NewValue);

public delegate void GeneralParameterlessQueueItemMethod();
