/*
 * Switches a measurement block between two views on hover. Entering shows only the children named
 * PainLocation, PainArea or Panel and hides the rest; leaving does the opposite. Awake collects
 * the objects once, skipping any whose name contains MetingGegevens. The list includes this object
 * itself unless its name matches.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public class MetingGegevensUI : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    private List<GameObject> children = new List<GameObject>();

    private void Awake() {
        foreach (Transform child in GetComponentsInChildren<Transform>()) {
            if(!child.name.Contains("MetingGegevens"))
                children.Add(child.gameObject);
        }
    }

    public void OnPointerEnter(PointerEventData eventData) {
        foreach (GameObject child in children) {
            if (child.name == "PainLocation" || child.name == "PainArea" || child.name == "Panel")
                child.gameObject.SetActive(true);
            else
                child.gameObject.SetActive(false);
        }
    }

    public void OnPointerExit(PointerEventData eventData) {
        foreach (GameObject child in children) {
            if (child.name == "PainLocation" || child.name == "PainArea" || child.name == "Panel")
                child.gameObject.SetActive(false);
            else
                child.gameObject.SetActive(true);
        }
    }
}
