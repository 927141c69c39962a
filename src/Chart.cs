/*
 * Runs a timed pain measurement: after StartMeasurering, a three-second countdown runs, then each
 * frame a dot moves right with elapsed time, its height following touch or vertical input, leaving
 * a trail and storing a 0 to 1 sample. When the dot reaches the chart's right edge, the samples
 * are averaged into a 0 to 10 score and the save button appears. Chart size comes from the
 * object's scale.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class Chart : MonoBehaviour
{
    public GameObject dot;
    private bool isMeasuring = true;
    private bool hasStartedMeasuring = false;
    private float chartHeight;
    private float chartLength;
    private float halfChartHeight;
    private float halfChartLength;
    /// <summary>
    /// Stops decreasing once the countdown display turns off at zero.
    /// </summary>
    private float cooldownTime = 3;
    private bool isCountDownDisplayOn = true;
    public float avarageMeasuredPain;
    static List<float> painList;

    public TextMeshProUGUI painResultDisplay;
    public GameObject startButton;
    public TextMeshProUGUI countDownDisplay;
    public Button backToMenuBtn;
    public Button saveAndBackToMenuBtn;

    private void Start()
    {
        gameObject.transform.position = new Vector3(0, 0, 0);
        chartHeight = gameObject.transform.localScale.y;
        chartLength = gameObject.transform.localScale.x;
        halfChartHeight = chartHeight / 2;
        halfChartLength = chartLength / 2;

        painList = new List<float>();
    }

    private void Update()
    {
        if (hasStartedMeasuring)
        {
            CountDown();
            DisplayCountDown();

            if (cooldownTime <= 0)
            {
                isCountDownDisplayOn = false;
                if (isMeasuring)
                {
                    GetPainInput();
                    LeaveDotTrace();
                }
                else
                {
                    CalculatePain();
                    saveAndBackToMenuBtn.gameObject.SetActive(true);
                }
                // The label updates every frame after the countdown, but the average is only
                // computed after measuring ends.
                painResultDisplay.SetText("Pijn niveau: " + System.Math.Round(avarageMeasuredPain, 2));
            }
        }
    }

    private void CountDown()
    {
        if (isCountDownDisplayOn)
        {
            cooldownTime -= Time.deltaTime;
        }
    }

    private void LeaveDotTrace()
    {
        // Clones the dot, with its current colour, at the position GetPainInput just set, leaving
        // one trail point per frame.
        Instantiate(dot, new Vector3(dot.transform.position.x, dot.transform.position.y, -halfChartHeight), Quaternion.identity);
    }

    public void StartMeasurering()
    {
        hasStartedMeasuring = true;
        backToMenuBtn.gameObject.SetActive(false);
    }

    private void DisplayCountDown()
    {
        if (isCountDownDisplayOn)
        {
            startButton.SetActive(false);
            countDownDisplay.gameObject.SetActive(true);
            countDownDisplay.SetText("Meting start in " + System.Math.Round(cooldownTime));
        }
        else
        {
            countDownDisplay.gameObject.SetActive(false);
        }
    }

    private void GetPainInput()
    {
        float verticalAxis;
         
        // How many fingers are on the screen?
        if (Input.touchCount > 0)
        {
            verticalAxis = Input.touches[0].position.y / Screen.height;
            Debug.Log(verticalAxis);
        }
        else
        {
            // Otherwise do mouse stuff.
            verticalAxis = CrossPlatformInputManager.GetAxis("Vertical");
        }

        // The dot moves one world unit per second; e.g. going from x = -5 to a half-length of 5
        // takes ten seconds.
        var xPositionDot = dot.transform.position.x + Time.deltaTime;

        if (verticalAxis < 0)
        {
            verticalAxis = 0;
        }


        // The sample is added before the edge check, so CalculatePain always has at least one
        // sample to divide by.
        painList.Add(verticalAxis);

        if (xPositionDot > halfChartLength)
        {
            xPositionDot = halfChartLength;
            isMeasuring = false;
        }

        MoveDot(verticalAxis, xPositionDot);
        ColorChartFeedBack(verticalAxis);
    }

    private void MoveDot(float yInput, float xPositionDot)
    {
        // Input 0 maps to the bottom edge and 1 to the top; e.g. height 4 and input 0.25 give y =
        // -2 + 1 = -1.
        dot.transform.position = new Vector3(xPositionDot, -halfChartHeight + yInput * chartHeight, -halfChartHeight);
    }

    private void ColorChartFeedBack(float yInput)
    {
        SpriteRenderer rayColor = dot.GetComponent<SpriteRenderer>();
        rayColor.color = new Color(yInput, 1 - yInput, 0);
    }

    private void CalculatePain()
    {
        float total = 0;
        foreach (float v in painList)
        {
            total += v;
        }
        // Mean times 10; e.g. samples 0.2, 0.4 and 0.6 average 0.4, giving 4.
        avarageMeasuredPain = (total / painList.Count) * 10;
    }
}
