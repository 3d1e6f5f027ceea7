/*
 * Pressing K saves one batch of PNG screenshots, one for each listed resolution, in a Screenshots
 * folder next to the data folder. For each capture the main camera's aspect and the two UI
 * canvases are resized, and the camera renders into an offscreen texture that is read back and
 * encoded. The canvases are switched to camera space for the batch, since the camera only renders
 * canvases in that mode into a texture. They are switched back to overlay afterwards. index
 * numbers each batch in the file names.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace ColorJump.Screenshots
{
    public class ScreenshotMaker : MonoBehaviour
    {
        const int CANVAS_SCALER_RES_Y = 1080;

        enum ScreenshotType
        {
            iPhone,
            iPad,
            iPhoneX,
            GP
        }

        /// <summary>
        /// Formatted with "00", so batch 1 writes "Screen_iPad_01.png".
        /// </summary>
        int index = 1;
        readonly Dictionary<ScreenshotType, Vector2> resolutions;
        string directory;

        Canvas gameplayCanvas;
        Canvas windowsCanvas;

        public ScreenshotMaker()
        {
            // GP and iPhone share 1242×2208, so they differ only in file name.
            resolutions = new Dictionary<ScreenshotType, Vector2>
            {
                { ScreenshotType.GP, new Vector2(1242, 2208) },
                { ScreenshotType.iPhone, new Vector2(1242, 2208) },
                { ScreenshotType.iPad, new Vector2(2048, 2732) },
                { ScreenshotType.iPhoneX, new Vector2(1125, 2436) }
            };
        }

        private void Awake()
        {
            // CreateDirectory does nothing if the folder already exists.
            directory = Directory.GetParent(Application.dataPath) + "/Screenshots";
            Directory.CreateDirectory(directory);

            GetFrameworkUI();
        }

        void GetFrameworkUI()
        {
            // Both canvases are found once in Awake. If either view is absent, the chained
            // GetComponent throws.
            gameplayCanvas = FindObjectOfType<CalsaLio.GameplayUI.GameplayUIContextView>().GetComponent<Canvas>();
            windowsCanvas = FindObjectOfType<CalsaLio.Windows.Context.WindowContextView>().GetComponent<Canvas>();
        }

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.K))
                MakeScreenshots();
        }

        public void MakeScreenshots()
        {
            ChangeGUISpace(RenderMode.ScreenSpaceCamera);

            foreach (var item in resolutions)
                CaptureScreenshot(item.Key, item.Value);

            // The canvases always return to overlay, whatever mode they had before.
            ChangeGUISpace(RenderMode.ScreenSpaceOverlay);
            index++;
        }

        void ChangeGUISpace(RenderMode renderMode)
        {
            gameplayCanvas.renderMode = renderMode;
            windowsCanvas.renderMode = renderMode;

            // ScreenSpaceCamera needs a camera assigned, otherwise the canvas is not drawn by it.
            gameplayCanvas.worldCamera = Camera.main;
            windowsCanvas.worldCamera = Camera.main;

            // Applies the mode change at once, so the next render in the same frame already
            // includes the canvases.
            Canvas.ForceUpdateCanvases();
        }

        void CaptureScreenshot(ScreenshotType type, Vector2 resolution)
        {
            AdjustCameraSize(resolution);
            AdjustFrameworkGUI(resolution);

            // Uses a 24-bit depth buffer at the target resolution.
            RenderTexture renderTexture = new RenderTexture((int)resolution.x, (int)resolution.y, 24);
            Texture2D screenShot = new Texture2D((int)resolution.x, (int)resolution.y, TextureFormat.RGB24, false);

            // ReadPixels reads from RenderTexture.active, so it must point at the target texture
            // before the read.
            RenderTexture.active = renderTexture;
            Camera.main.targetTexture = renderTexture;
            Camera.main.Render();
            screenShot.ReadPixels(new Rect(0, 0, resolution.x, resolution.y), 0, 0);

            SaveScreenshot(GetScreenShotName(type), screenShot);
            // Both textures are freed after each capture, so a batch leaves none behind.
            Destroy(screenShot);

            Clear(renderTexture);
        }

        void AdjustCameraSize(Vector2 resolution)
        {
            Camera.main.aspect = resolution.x / resolution.y;
        }

        void AdjustFrameworkGUI(Vector2 resolution)
        {
            // Canvas height stays at 1080 and width keeps the target aspect. For example, iPad
            // 2048×2732 gives 1080/2732 ≈ 0.395, a width of about 810.
            float sizeMultiplier = CANVAS_SCALER_RES_Y / resolution.y;

            RectTransform gameplayRect = gameplayCanvas.GetComponent<RectTransform>();
            RectTransform windowsRect = windowsCanvas.GetComponent<RectTransform>();

            gameplayRect.sizeDelta = new Vector2(sizeMultiplier * resolution.x, CANVAS_SCALER_RES_Y);
            windowsRect.sizeDelta = new Vector2(sizeMultiplier * resolution.x, CANVAS_SCALER_RES_Y);

            LayoutRebuilder.ForceRebuildLayoutImmediate(windowsRect);
            LayoutRebuilder.ForceRebuildLayoutImmediate(gameplayRect);

            Canvas.ForceUpdateCanvases();
        }

        void SaveScreenshot(string filename, Texture2D screenShot)
        {
            byte[] bytes = screenShot.EncodeToPNG();
            System.IO.File.WriteAllBytes(filename, bytes);
            Debug.LogFormat("Screenshot created: {0}", filename);
        }

        static void Clear(RenderTexture renderTexture)
        {
            // The camera and the active slot let go of the texture before it is destroyed.
            Camera.main.targetTexture = null;
            RenderTexture.active = null;
            Destroy(renderTexture);
        }

        string GetScreenShotName(ScreenshotType type)
        {
            return string.Format("{0}/Screen_{1}_{2}.png", directory, type, index.ToString("00"));
        }
    }
}
