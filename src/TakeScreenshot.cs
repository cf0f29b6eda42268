/*
 * Saves a numbered PNG screenshot each time the P key goes down, skipping any numbered names
 * already in use.
 */
using UnityEngine;
using System.IO;

public class TakeScreenshot : MonoBehaviour
{
    private int screenshotCount;
    
    void Update()
    {
        if (Input.GetKeyDown("p"))
        {
            string filename;
            // The counter starts at 0, so the first capture is screenshot1.png.
            do
            {
                screenshotCount++;
                filename = "screenshot" + screenshotCount + ".png";
            }
            while (File.Exists(filename));
            
            Application.CaptureScreenshot(filename);
        }
    }
}
