/*
 * Lets the player click a body area under a pointer, then zooms the main camera onto it and fades
 * the scene before loading MissionScreen. A click counts only while the PointerFollower is active
 * and a 2D raycast from this object hits a collider. The hit point becomes the camera target, and
 * the collider's name becomes the pain-area label. A coroutine hides a Text, waits for the end of
 * the frame and hands a screenshot to PainManager. Update then runs Zoom until the camera settles,
 * after which it steps every Fade until one finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MeasureArea : MonoBehaviour
{
    public Color pointer;
    public Color targetColor;
    public GameObject menuBackground;
    private Camera cam;
    private Vector3 camTarget;
    private PainManager painManager;
    private SceneLoaderAsync sceneLoader;
    private Fade[] fadeObjects;
    private bool zoom = false;
    private bool fade = false;

    private void Awake()
    {
        cam = Camera.main;
        painManager = FindObjectOfType<PainManager>();
        sceneLoader = FindObjectOfType<SceneLoaderAsync>();
        fadeObjects = FindObjectsOfType<Fade>();
    }

    private void Update()
    {
        GetInput();

        if (zoom) {
            Zoom();
        }

        if (fade) {
            foreach (Fade fadeObject in fadeObjects) {
                fadeObject.UpdateFade();
                // The scene loads as soon as any single Fade reports completion.
                if (fadeObject.FinishedFading()) {
                    SceneManager.LoadScene("MissionScreen");
                }
            }
        }
    }

    private void Zoom() {
        camTarget.z = -10;
        // Each frame closes 5% of the remaining gap, so how long the zoom takes depends on frame
        // rate.
        cam.transform.position = Vector3.Lerp(cam.transform.position, camTarget, 0.05f );
        cam.orthographicSize = Mathf.Lerp(cam.orthographicSize, 0.11f, 0.05f);
        // Color.Lerp clamps t to 1, so the sprite simply takes targetColor.
        GetComponent<SpriteRenderer>().color = Color.Lerp(pointer, targetColor, 2);

        if (Vector3.Distance(cam.transform.position, camTarget) < 0.03f)
        {
            if (cam.orthographicSize < 0.12f)
            {
                cam.transform.position = camTarget;
                cam.orthographicSize = 0.11f;

                Fade[] fadeObjects = FindObjectsOfType<Fade>();

                foreach (Fade fade in fadeObjects) {
                    // Objects named Tilemap or TurretBlocks fade in, and every other Fade fades
                    // out.
                    if (fade.name == "Tilemap" || fade.name == "TurretBlocks") {
                        fade.FadeIn();
                    }
                    else
                        fade.FadeOut();
                }

                // Keeps the background 10 units behind the camera at its final position.
                menuBackground.transform.position = cam.transform.position + new Vector3(0, 0, 10);

                zoom = false;
                fade = true;
            }
        }
    }

    private void GetInput() { 
        // Only the first click over a collider starts storing and zooming.
        if (Input.GetMouseButtonDown(0) && GetComponent<PointerFollower>().active && GetPainArea() != "") {
            StartCoroutine(StorePainArea());
            GetComponent<PointerFollower>().active = false;
            zoom = true;
        }
    }

    private IEnumerator StorePainArea() {
        FindObjectOfType<Text>().gameObject.SetActive(false);
        // Waiting for the end of the frame means the capture is taken after the Text has been
        // hidden and the frame rendered.
        yield return new WaitForEndOfFrame();

        Texture2D texture = ScreenCapture.CaptureScreenshotAsTexture();
        painManager.StorePainArea(GetPainArea(), texture);
    }

    private string GetPainArea() {
        Vector3 newPos = new Vector3(transform.position.x, transform.position.y, transform.position.z - 5);
        RaycastHit2D hit = Physics2D.Raycast(newPos, transform.forward, Mathf.Infinity);

        if (hit.collider != null) {
            camTarget = hit.point;
            // The pointer's z is kept here, but Zoom overrides it to -10 for the camera.
            camTarget.z = transform.position.z;
            return "Pijn locatie:\n" + hit.collider.gameObject.name;
        }
        else
            return "";
    }

}
