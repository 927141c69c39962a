/*
 * Shows three resource amounts as text, refreshed every frame. Buttons add 25 iron or remove 75
 * iron through the same manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResourceUI : MonoBehaviour
{
    private ResourceManager resourceManager = null;
    [SerializeField] private Text iron = null;
    [SerializeField] private Text gold = null;
    [SerializeField] private Text gems = null;

    private void Awake()
    {
        // ResourceManager must sit on this same GameObject, otherwise the field stays null and
        // Update throws.
        resourceManager = this.GetComponent<ResourceManager>();
    }

    private void Update()
    {
        iron.text = resourceManager.GetResource(ResourceType.Iron).ToString();
        gold.text = resourceManager.GetResource(ResourceType.Gold).ToString();
        gems.text = resourceManager.GetResource(ResourceType.Gems).ToString();
    }

    public void AddIron()
    {
        resourceManager.AddResource(ResourceType.Iron, 25f);
    }
    public void RemoveIron()
    {
        resourceManager.RemoveResource(ResourceType.Iron, 75f);
    }
}
