/*
 * On start, makes one copy of the metingBlock template under this object for each of PainManager's
 * measurements. Each copy is filled from PainManager's lists at the same index: pain image,
 * captured location texture, date, time and area label. The child Image and Text components are
 * picked by position in GetComponentsInChildren order, so the template's hierarchy order decides
 * which slot receives what.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MetingenManager : MonoBehaviour
{
    private List<GameObject> metingen = new List<GameObject>();

    [SerializeField]
    private GameObject metingBlock;

    private PainManager painManager;

    void Start()
    {
        painManager = FindObjectOfType<PainManager>();

        for (int i = 0; i < painManager.AmountOfMeasurements; i += 1) {
            metingen.Add(Instantiate(metingBlock, transform));
            metingen[i].SetActive(true);
            metingen[i].GetComponentsInChildren<Image>()[1].sprite = painManager.painImages[i];
            // Wraps the whole captured texture as a sprite with its pivot at the bottom-left and
            // 100 pixels per unit.
            metingen[i].GetComponentsInChildren<Image>()[3].sprite = Sprite.Create(painManager.painLocation[i], new Rect(0, 0, painManager.painLocation[i].width, painManager.painLocation[i].height), new Vector2(0f, 0f), 100);
            metingen[i].GetComponentsInChildren<Image>()[2].gameObject.SetActive(false);
            metingen[i].GetComponentsInChildren<Image>()[2].gameObject.SetActive(false);
            metingen[i].GetComponentsInChildren<Text>()[0].text = painManager.painMeasurementDates[i];
            metingen[i].GetComponentsInChildren<Text>()[1].text = painManager.painMeasurementTimes[i];
            metingen[i].GetComponentsInChildren<Text>()[2].text = painManager.painArea[i];
            metingen[i].GetComponentsInChildren<Text>()[2].gameObject.SetActive(false);
        }

    }

}
