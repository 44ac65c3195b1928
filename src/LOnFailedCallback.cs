/// <summary>
/// LResources calls this, with no arguments, when a request fails.
/// </summary>
public delegate void LOnFailedCallback();
