/// <summary>
/// Resource kinds. ResourceManager rebuilds its list from the first N values in this order, so
/// four values give the Iron, Gold and Gems entries that ResourceUI reads.
/// </summary>
public enum ResourceType
{
    None,
    Iron,
    Gold,
    Gems
}
