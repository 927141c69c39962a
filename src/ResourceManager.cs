/*
 * Tracks resource amounts by type, each kept within its own minimum and maximum. Resource stores
 * the amount, its limits, an image, and a name fixed from its type. ResourceManager keeps a list
 * of these that can be edited in the inspector. It adds, removes or reads an amount by finding the
 * entry whose type matches.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Serializable so the list of resources can be shown and edited in the inspector.
/// </summary>
[System.Serializable]
public class Resource
{
    public string resourceName;
    public ResourceType type;
    public Sprite image;

    public float amount, minAmount, maxAmount;

    /// <summary>
    /// By default the amount is 0, kept between 0 and 9999. The name is set once, here, so changing
    /// the type later leaves the old name in place.
    /// </summary>
    public Resource(ResourceType type = ResourceType.None, float amount = 0, float minAmount = 0, float maxAmount = 9999)
    {
        this.type = type;
        this.amount = amount;
        this.minAmount = minAmount;
        this.maxAmount = maxAmount;

        SetName();
    }

    private void SetName()
    {
        switch (type)
        {
            case ResourceType.Iron:
                resourceName = "Iron";
                break;
            case ResourceType.Gold:
                resourceName = "Gold";
                break;
            case ResourceType.Gems:
                resourceName = "Gems";
                break;
            default:
                resourceName = "Undefined resource";
                break;

        }
    }
}
public class ResourceManager : MonoBehaviour
{
    /// <summary>
    /// Number of entries the debug refresh creates, from ResourceType values 0 up to this count
    /// minus 1.
    /// </summary>
    [SerializeField] private int amountOfResources = 0;
    [Header("Resources")]
    [SerializeField] private List<Resource> resources = new List<Resource>();

    [Header("Debug")]
    public bool RefreshResouces = false;

    /// <summary>
    /// Runs in the editor when inspector values change. Ticking RefreshResouces rebuilds the list
    /// with defaults, discarding any edited amounts or images, and then unticks itself.
    /// </summary>
    private void OnValidate()
    {
        if (RefreshResouces)
        {
            resources.Clear();
            for (int i = 0; i < amountOfResources; i++)
            {
                resources.Add(new Resource((ResourceType)i));
            }
            RefreshResouces = false;
        }

    }

    /// <summary>
    /// The amount is clamped after it changes; for example, adding 50 to 9990 with a maximum of
    /// 9999 leaves 9999.
    /// </summary>
    public void AddResource(ResourceType type, float amount)
    {
        Resource resource = GetCorrespondingResource(type);

        resource.amount += amount;

        CheckResourceLimits(resource);
    }

    public void RemoveResource(ResourceType type, float amount)
    {
        Resource resource = GetCorrespondingResource(type);

        resource.amount -= amount;

        CheckResourceLimits(resource);
    }

    public float GetResource(ResourceType type)
    {
        Resource resource = GetCorrespondingResource(type);

        return resource.amount;
    }

    /// <summary>
    /// Returns the first entry with a matching type, or null when no entry matches.
    /// </summary>
    private Resource GetCorrespondingResource(ResourceType type)
    {
        foreach (Resource resource in resources)
        {
            if (resource.type == type)
            {
                return resource;
            }
        }
        return null;
    }

    /// <summary>
    /// Pulls the amount back within its limits; for example, removing 30 from 20 with a minimum of
    /// 0 leaves 0.
    /// </summary>
    private void CheckResourceLimits(Resource resource)
    {
        if (resource.amount < resource.minAmount) resource.amount = resource.minAmount;
        else if (resource.amount > resource.maxAmount) resource.amount = resource.maxAmount;
    }
}
