/*
 * Renders the camera into one of two full-screen textures that swap each frame, so the previous
 * frame stays readable. OnPostRender then draws the result to the screen through shader passes
 * chosen by the bloom and color-correction flags. UpdateResolution sizes the full-screen and small
 * blur textures. It runs at start, on Reset and whenever the current target no longer matches the
 * screen size. Bloom sends a reduced frame through a downsample and a two-step blur in the small
 * textures before the final pass.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class IOGFXPostProcessing : MonoBehaviour {

	public Shader iogfx_shader;

	//QUALITY
	public int[] antialiasingDPI = {9999, 300, 200, 100};
	public bool[] antialiasingDPIToggle = {false, false, true, true};

	//PARAMETERS
	public bool vignette = false;
	public bool antialiasing = false;
	public bool ColorCorrection;
	public Texture cCLookUpImage;

	public float bloomRange = 1.0f;
	public float bloomIntensity = 0.25f;
	public bool bloom = false;
	 
	//RTS
	private RenderTexture mainRT;
	private RenderTexture evenRT;
	private RenderTexture oddRT;
	private RenderTexture bluredTex;
	private RenderTexture Y;
	private RenderTexture YbluredG;
	private RenderTexture YbluredV;
	private RenderTexture RGBTex;


	//LUTS
	public Texture[] lookUps;
	public string[] lookUpsNames;
	public int currentLookUp = 0;


	//VIGNETTE
	public Color vignetteColor = new Vector4(0.0f, 0.0f, 0.0f, 1.0f);
	public float vignetteUpScale = 1.0f;
	public float vignetteContraction = 1.0f;
	public float vignetteShape = 1.0f;
	public GameObject vignetteObject;
	public Texture2D vignetteTexture;


//PRIVATES
	private bool even;
	private int w;
	private int h;
	private Material hackMade;

	public void UpdateVignette() {
		if(vignetteObject != null)
			UpdateVignetteParameters(vignetteObject, vignette, vignetteShape, vignetteColor, vignetteUpScale, vignetteContraction, vignetteObject.GetComponent<Renderer>().sharedMaterial);
	}

	public void UpdateVignetteParameters(GameObject vignetteObject, bool vignette, float vignetteShape, Color vignetteColor, float vignetteUpScale, float vignetteContraction, Material vignetteMaterial) 
	{
		if(vignetteObject == null)	
			return;
		
		vignetteObject.GetComponent<Renderer>().enabled = vignette;
		// The renderer's shared material is changed, so every renderer using that material gets
		// these values.
		vignetteMaterial = vignetteObject.GetComponent<Renderer>().sharedMaterial;
		vignetteMaterial.SetColor("_Color", vignetteColor);
		vignetteMaterial.SetFloat("_VignetteUpScale", vignetteUpScale);
		vignetteMaterial.SetFloat("_VignetteContraction", vignetteContraction);
		vignetteMaterial.SetFloat("_VignetteShape", vignetteShape);
	}

	public void UpdateResolution() {
		this.gameObject.GetComponent<Camera>().allowMSAA = false;
		this.gameObject.GetComponent<Camera>().allowHDR = false;
		this.gameObject.GetComponent<Camera>().renderingPath = RenderingPath.Forward;
		QualitySettings.anisotropicFiltering = AnisotropicFiltering.Enable;
		Application.targetFrameRate = 30;

		float screenDPI = Screen.dpi;
		int desiredSamplePower = 1;
		// Later matches win. At 150 DPI index 2 passes (200 > 150, toggle on) and index 3 fails,
		// so 4 samples; at 80 DPI index 3 gives 8; at 250 DPI 1 stays.
		for(int i = 0; i < 4; ++i)
		{
			if(antialiasingDPI[i] > screenDPI && antialiasingDPIToggle[i])
			{
				desiredSamplePower = Mathf.FloorToInt(Mathf.Pow(2, i));
			}
		}
		
		if(!antialiasing)
			desiredSamplePower = 1;
		
		int finalSizeW = Screen.width;
		int finalSizeH = Screen.height;
		
		// Both dimensions must exceed 1280 and 720 for the 240 by 135 blur size; otherwise 160 by
		// 90 is used, and the screen is set to its current size, full screen, at 30.
		if(finalSizeW > 1280 && finalSizeH > 720)
		{
			w = 240;
			h = 135;
			Shader.SetGlobalVector("gauss7", new Vector4(0.1066f, 0.1404f, 0.1656f, 0.1749f));
			Shader.SetGlobalVector("gauss5", new Vector4(0.0f, 0.1226f, 0.233f, 0.2887f));
		} 
		else 
		{
			w = 160;
			h = 90;
			Shader.SetGlobalVector("gauss7", new Vector4(0.038735f, 0.113085f, 0.215007f, 0.266346f));
			Shader.SetGlobalVector("gauss5", new Vector4(0.0f, 0.02234f, 0.22994f, 0.49544f));
			Screen.SetResolution(finalSizeW, finalSizeH, true, 30);
		}
		
		// Each texture is released before a new one is taken, so repeated calls do not pile up
		// temporaries.
		if(Y != null)
			RenderTexture.ReleaseTemporary(Y);
		
		// Integer math: w 240 and h 135 give 60 by 202.
		Y = RenderTexture.GetTemporary(w / 4, h * 15 / 10, 0, RenderTextureFormat.ARGB32);
		Y.filterMode = FilterMode.Point;
		
		if(YbluredG != null)
			RenderTexture.ReleaseTemporary(YbluredG);
		
		YbluredG = RenderTexture.GetTemporary(w / 4, h * 15 / 10, 0, RenderTextureFormat.ARGB32);
		YbluredG.filterMode = FilterMode.Bilinear;
		
		if(YbluredV != null)
			RenderTexture.ReleaseTemporary(YbluredV);
		
		YbluredV = RenderTexture.GetTemporary(w / 4, h * 15 / 10, 0, RenderTextureFormat.ARGB32);
		YbluredV.filterMode = FilterMode.Point;
		
		if(RGBTex != null)
			RenderTexture.ReleaseTemporary(RGBTex);
		
		RGBTex = RenderTexture.GetTemporary(w, h, 0, RenderTextureFormat.ARGB32);
		RGBTex.filterMode = FilterMode.Bilinear;
	
		
		if(bluredTex != null)
			RenderTexture.ReleaseTemporary(bluredTex);
		
		bluredTex = RenderTexture.GetTemporary(w, h, 0, RenderTextureFormat.ARGB32);
		bluredTex.filterMode = FilterMode.Bilinear;

		
		if(evenRT != null)
			RenderTexture.ReleaseTemporary(evenRT);

		evenRT = RenderTexture.GetTemporary(finalSizeW, finalSizeH, 24, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Default, desiredSamplePower);
		evenRT.anisoLevel = 1;
		evenRT.filterMode = FilterMode.Bilinear;
		
		if(oddRT != null)
			RenderTexture.ReleaseTemporary(oddRT);
	
		oddRT = RenderTexture.GetTemporary(finalSizeW, finalSizeH, 24, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Default, desiredSamplePower);
		oddRT.anisoLevel = 1;
		oddRT.filterMode = FilterMode.Bilinear;
	}


	// Use this for initialization
	void Start () {
		UpdateResolution();
	}

	void Reset () {
		UpdateResolution();
	}
	
	// Update is called once per frame
	void Update () {
		//test resolution updates
		if(mainRT != null && new Vector2(mainRT.width, mainRT.height) != new Vector2(Screen.width, Screen.height))
			UpdateResolution();
		
		Shader.globalMaximumLOD = 1000;
	}


	void OnPreRender() {
		if(vignetteObject != null)
			vignetteObject.GetComponent<Renderer>().sharedMaterial.SetVector("_Color", vignetteColor);
		
		// Set before the swap, so it points at last frame's texture while the camera renders into
		// the other one; it is null on the first frame.
		Shader.SetGlobalTexture("_LastFrameTex", mainRT);
		
		if(even)
		{
			mainRT = evenRT;
		}
		else
		{
			mainRT = oddRT;
		}
		
		GetComponent<Camera>().targetTexture = mainRT;
		
		even = !even;
	}

	void OnPostRender() {
		// The vignette color is applied only around this camera's render and zeroed afterwards.
		if(vignetteObject != null)
			vignetteObject.GetComponent<Renderer>().sharedMaterial.SetVector("_Color", new Vector4(0.0f, 0.0f, 0.0f, 0.0f));

		if(iogfx_shader == null)
			iogfx_shader = Shader.Find("Hidden/IOGFX_PostProcessing");


		// One Material is made on the first frame and kept for the later ones.
		if(hackMade == null)
			hackMade = new Material(iogfx_shader);
		
		//PASSES
		int noBloomPass = 0;
		int downsamplePass = 1;
		int gaussPassH = 2;
		int gaussPassV = 3;
		int combinePass = 4;
		int colorCorrectionBloom = 6;
		int colorCorrection = 7;

		int debugPass = 5;
		
		// x is intensity, y is 1 over the range (clamped at 0.001 to avoid dividing by zero) and z
		// is y minus 1; range 0.5 gives (0.25, 2, 1, 0) with the default intensity.
		hackMade.SetVector("_bloomParameters", new Vector4(bloomIntensity, 1.0f / Mathf.Max(0.001f, bloomRange), ((1.0f / Mathf.Max(0.001f, bloomRange)) - 1.0f), 0.0f));
		
		
		if(bloom)
		{
			// The frame is reduced to w by h, downsampled, blurred horizontally then vertically,
			// and combined into RGBTex, which later passes read as _bluredTex.
			Graphics.Blit(mainRT, bluredTex, hackMade, debugPass);
			Graphics.Blit(bluredTex, Y, hackMade, downsamplePass);
			Graphics.Blit(Y, YbluredG, hackMade, gaussPassH);
			Graphics.Blit(YbluredG, YbluredV, hackMade, gaussPassV);
			Graphics.Blit(YbluredV, RGBTex, hackMade, combinePass);
			
			Shader.SetGlobalTexture("_LastFrameDownsampledTex", bluredTex);
			Shader.SetGlobalTexture("_bluredTex", RGBTex);
		}
		
		if(bloom && ColorCorrection)
		{
			hackMade.SetTexture("_lookUp", cCLookUpImage);
			Color[] Colors = new Color[256];
			for(int i = 0; i < 256; ++i)
				Colors[i] = new Vector4(1.0f, 1.0f, 1.0f, 1.0f) * i / 255.0f;
			hackMade.SetColorArray("_Colors", Colors);
			// A null destination draws to the screen.
			Graphics.Blit(mainRT, null, hackMade, colorCorrectionBloom);
		}
		else if(bloom)
		{
			Graphics.Blit(mainRT, null, hackMade, noBloomPass);
		}
		else if(ColorCorrection)
		{
			hackMade.SetTexture("_lookUp", cCLookUpImage);
			Graphics.Blit(mainRT, null, hackMade, colorCorrection);
		}
		else
			Graphics.Blit(mainRT, (RenderTexture)null);


	
		GetComponent<Camera>().targetTexture = null;
		
		// The view matrix is taken with the object 1.5 lower, and the position is restored at
		// once, so only _lastVP sees the offset.
		transform.position = new Vector3(transform.position.x,transform.position.y-1.5f,transform.position.z);
		Matrix4x4 view = GetComponent<Camera>().worldToCameraMatrix;
		Matrix4x4 projection = GetComponent<Camera>().projectionMatrix;
		transform.position = new Vector3(transform.position.x,transform.position.y+1.5f,transform.position.z);
		
		Matrix4x4 mhybridVP = projection * view;
		Shader.SetGlobalMatrix("_lastVP", mhybridVP);
	}

}
