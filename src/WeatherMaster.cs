/*
 * Runs a day-night and weather cycle. Each frame, Update advances the hour in cycle, starts a new
 * day through NextDay when the clock wraps past midnight, and moves cloudiness either by a slow
 * random drift or through the RainStart and RainEnd coroutines. From the hour and the cloudiness
 * it then sets the sun's rotation and color, the sky gradient, the fog, the camera background and
 * several global shader values. The static pause flag freezes the clock, the drift and both
 * coroutines. The static wind, wave and ioTime fields expose the derived values to other scripts.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[ExecuteInEditMode]
public class WeatherMaster : MonoBehaviour {
	
	/// <summary>
	/// Overwritten every frame from windSpeed, so setting it from outside lasts one frame at most.
	/// </summary>
	public static float WindSpeed = 0;
	public static float WaveHeightMultiplyer;
	/// <summary>
	/// Shader clock that is never reset. It grows by deltaTime times windSpeed, so waves and clouds
	/// animate faster in stronger wind.
	/// </summary>
	public static float ioTime;
	public Light sun;
	private Transform sunTransform;
	public Color highStormFactor;
	public Color lowStormFactor;
	private float currentCloudinessTime;
	private float nextCloudinessTime;
	private float currentCloudiness;
	private float nextCloudiness;
	private float randomCloudinessTime;
	public Text daystext;

	public int days;

	public bool rain;
	public bool rainy;

	public int rainStart;
	public int rainEnd;

	[System.Serializable]
	public struct ColorsPack
	{
		public Color highGradientColor;
		public Color lowGradientColor;
		public Color sunHaloColor;
		public Color sunColor;

	}
	
	/// <summary>
	/// Six color keyframes picked by the hour table in Update. Each one blends toward the next
	/// index, and index 5 blends back to 0, so the array needs at least six entries.
	/// </summary>
	public ColorsPack[] colors = new ColorsPack[6];
	
	[Range(0, 24)]
	public float cycle=12;
	[Range(0, 1)]
	public float west=0.5f;
	[Range(0, 1)]
	public float cloudiness=0.5f;
	[Range(0, 1)]
	public float windSpeed=0.5f;
	[Range(0, 1)]
	public float waveHeightMultiplyer=1;

	/// <summary>
	/// Recomputed each frame from cycle, so values set in the inspector are replaced.
	/// </summary>
	public float hourInSeconds;
	public bool timeLapse;

	public bool randomizeCloudiness; 

	// Set while the start or a pause holds the random drift; the next unpaused frame gives it back.
	// Rain takes the drift over, so it clears this.
	bool pauseHeld = true;

	/// <summary>
	/// Latch that lets NextDay run only once per midnight. It is re-armed once cycle passes 0.1.
	/// </summary>
	bool doOnce = true;

	public SaveLoadManager slManager;

	/// <summary>
	/// Shared by every instance. It stops the clock, the random drift and the rain coroutines.
	/// </summary>
	public static bool pause;

	public bool isPause;

	public GameObject rainChar_1;

	public GameObject rainChar_2;

	public GameObject splashChar;

	public GameObject rainPause;
	
	public GameObject splashPause;

	public Color tempColorHigh;

	public Color tempColorLow;

	// Use this for initialization
	void Start () {
		daystext.text = "" + days;
		sunTransform = sun.transform;
		isPause = pause;
	}
	
	/// <summary>
	/// Writes both the shared static and this instance's inspector copy.
	/// </summary>
	public void Pause(bool value){
		pause = value;
		isPause = pause;
	}

	/// <summary>
	/// Raises cloudiness toward 0.9 in steps of deltaTime/25 every 0.1 s. It stops early once rain
	/// is cleared, which hands control to RainEnd.
	/// </summary>
	IEnumerator RainStart(){
		while (cloudiness < 0.9f && rain){
			cloudiness = Mathf.MoveTowards(cloudiness, 0.9f, Time.deltaTime / 25f);
			currentCloudiness = cloudiness;

			if (cloudiness > .7){
				// The rain look scales with t = (cloudiness - 0.7) / 0.2, which runs from 0 to 1
				// over 0.7 to 0.9. For example, 0.8 gives t = 0.5, a rain size of 0.15 and a speed
				// of (-0.75, -2).
				rainChar_1.GetComponent<MeshRenderer>().material.SetFloat("_Size", 0.05f + (cloudiness - .7f) / 0.2f * 0.2f);
				rainChar_1.GetComponent<MeshRenderer>().material.SetVector("_Speed", new Vector4((cloudiness - .7f) / 0.2f * -1.5f, -1f + (cloudiness - .7f) / 0.2f * -2f, 0f, 0f));
				rainPause.GetComponent<MeshRenderer>().material.SetFloat("_Size", 0.05f + (cloudiness - .7f) / 0.2f * 0.2f);
				rainPause.GetComponent<MeshRenderer>().material.SetVector("_Speed", new Vector4((cloudiness - .7f) / 0.2f * -1.5f, -1f + (cloudiness - .7f) / 0.2f * -2f, 0f, 0f));
				splashChar.GetComponent<MeshRenderer>().material.SetFloat("_Speed", 2f + (cloudiness - .7f) / 0.2f * 3f);	
				splashChar.GetComponent<MeshRenderer>().material.SetFloat("_Size", 0.1f + (cloudiness - .7f) / 0.2f * 0.2f);	
				splashPause.GetComponent<MeshRenderer>().material.SetFloat("_Speed", 2f + (cloudiness - .7f) / 0.2f * 3f);	
				splashPause.GetComponent<MeshRenderer>().material.SetFloat("_Size", 0.1f + (cloudiness - .7f) / 0.2f * 0.2f);	
			}

			// Waits frame by frame while paused, so cloudiness does not move during a pause.
			while (pause){
				yield return null;
			}

			yield return new WaitForSeconds(.1f);
		}
	}
	
	/// <summary>
	/// Lowers cloudiness to 0.2 more slowly than RainStart raises it. Reaching 0.2 lets Update
	/// restart the random drift.
	/// </summary>
	IEnumerator RainEnd(){
		while (cloudiness > 0.2f){
			cloudiness = Mathf.MoveTowards(cloudiness, 0.2f, Time.deltaTime /35f);
			currentCloudiness = cloudiness;

			if (cloudiness > .7){
				rainChar_1.GetComponent<MeshRenderer>().material.SetFloat("_Size", 0.05f + (cloudiness - .7f) / 0.2f * 0.2f);
				rainChar_1.GetComponent<MeshRenderer>().material.SetVector("_Speed", new Vector4((cloudiness - .7f) / 0.2f * -1.5f, -1f + (cloudiness - .7f) / 0.2f * -2f, 0f, 0f));
				rainPause.GetComponent<MeshRenderer>().material.SetFloat("_Size", 0.05f + (cloudiness - .7f) / 0.2f * 0.2f);
				rainPause.GetComponent<MeshRenderer>().material.SetVector("_Speed", new Vector4((cloudiness - .7f) / 0.2f * -1.5f, -1f + (cloudiness - .7f) / 0.2f * -2f, 0f, 0f));
				splashChar.GetComponent<MeshRenderer>().material.SetFloat("_Speed", 2f + (cloudiness - .7f) / 0.2f * 3f);	
				splashChar.GetComponent<MeshRenderer>().material.SetFloat("_Size", 0.1f + (cloudiness - .7f) / 0.2f * 0.2f);	
				splashPause.GetComponent<MeshRenderer>().material.SetFloat("_Speed", 2f + (cloudiness - .7f) / 0.2f * 3f);	
				splashPause.GetComponent<MeshRenderer>().material.SetFloat("_Size", 0.1f + (cloudiness - .7f) / 0.2f * 0.2f);
			}

			while (pause){
				yield return null;
			}

			yield return new WaitForSeconds(.1f);
		}
	}

	public void NextDay() {
		days += 1;
		slManager.SaveCharStats();
		// PlayerPrefs.GetInt returns 0 when the key is missing, so the first day stored becomes 1.
		int totalDays = PlayerPrefs.GetInt("TotalDays");
		totalDays += 1;
		PlayerPrefs.SetInt("TotalDays",totalDays);
		// D4 pads to four digits, so day 7 reports "Days0007".
		AppMetrica.Instance.ReportEvent ("Days", new System.Collections.Generic.Dictionary<string, object> {{"Days" + days.ToString("D4"), ""}});
		AppMetrica.Instance.ReportEvent ("TotalDays", new System.Collections.Generic.Dictionary<string, object> {{"TotalDays" + totalDays.ToString("D4"), ""}}); 
		daystext.text = "" + days;
		nextCloudiness = Random.Range(0.1f, 0.5f);
		// The integer Random.Range excludes its upper bound, giving a one-in-three chance of rain
		// from day 3 on.
		rain = (days > 2) && Random.Range(1, 4) == 1;
		if(rain) {
			rainStart = Random.Range(3, 19);
			// rainEnd is at least two hours after rainStart and at most 22, so it always falls
			// before the day wraps.
			rainEnd = Random.Range(rainStart + 2, 23);
		}
	}
	
	// Update is called once per frame
	void Update () {		

		// A game hour lasts 48 s at night and 96 s by day. At exactly 5 or 18 neither branch runs,
		// and the previous value stays.
		if (cycle > 18 || cycle < 5) {
			hourInSeconds = 0.5f;
		}

		if (cycle>5 && cycle<18) {
			hourInSeconds = 0.25f;
		}

		// The threshold catches the first frame after Repeat wraps cycle past 24.
		if (cycle < 0.01f && doOnce == true) {
			doOnce = false;
			
			NextDay();
		}

		if (cycle > 0.1f) {
			doOnce = true;
		}

		if (!pause) {
			// Advances by hourInSeconds / 24 hours per second. At 0.25 that is one hour every 96
			// s.
			cycle = Mathf.Repeat(cycle + Time.deltaTime * hourInSeconds / 24, 24f);	
			// Resumes the random drift on the first unpaused frame, after a start or a pause.
			if (pauseHeld){
				randomizeCloudiness = true;
				pauseHeld = false;
			}
		}else{
			if (randomizeCloudiness){
				randomizeCloudiness = false;
				pauseHeld = true;
			}
		}
		
		// Rain waits until rainStart, which comes after the midnight at which NextDay scheduled
		// it. The random drift is switched off so that RainStart alone moves cloudiness.
		if ((days > 2) && rain && !rainy && cycle >= rainStart){
			rainy = true;
			randomizeCloudiness = false;
			pauseHeld = false;
			StartCoroutine(RainStart());
		}

		// Rain effects appear only above 0.7, where the material scaling starts. At exactly 0.7
		// neither branch changes them.
		if (!rainChar_1.activeInHierarchy && rainy && cloudiness > .7f) {
			rainChar_1.SetActive(true);
			splashChar.SetActive(true);
			rainPause.SetActive(true);
			splashPause.SetActive(true);
		}else if (rainChar_1.activeInHierarchy && cloudiness < .7f) {
			rainChar_1.SetActive(false);
			splashChar.SetActive(false);
			rainPause.SetActive(false);
			splashPause.SetActive(false);
		}

		// Clearing rain also ends the RainStart loop before RainEnd takes over.
		if (rainy && cycle >= rainEnd){
            rain = false;
            rainy = false;
            StartCoroutine(RainEnd());
        }

		// Once the clouds have cleared after rain, the drift resumes toward a new target between
		// 0.1 and 0.5.
		if (!rain && cloudiness <= 0.2f && !randomizeCloudiness){
            nextCloudiness = Random.Range(0.1f, 0.5f);
            randomizeCloudiness = true;
        }

		// Exact equality works because MoveTowards lands exactly on its target.
		if (cloudiness == nextCloudiness){
            nextCloudiness = Random.Range(0.1f, 0.5f);
        }
		
		// For example, cloudiness 0.9 gives wind 1.0 and waves 0.7. Anything below 0.4 floors the
		// wind at 0.5 and the waves at 0.2.
		windSpeed = cloudiness + 0.1f;
		if (windSpeed < 0.5f){
			windSpeed = 0.5f;
		}
		waveHeightMultiplyer = windSpeed -.3f;
		waveHeightMultiplyer = Mathf.Clamp(waveHeightMultiplyer, .1f, 0.7f);
		WindSpeed = windSpeed;
		WaveHeightMultiplyer = waveHeightMultiplyer;
		// With timeLapse on, the shader clock runs faster by the hourly rate, for example 1.5
		// times at night.
		ioTime += (Time.deltaTime * windSpeed) * (1 + (timeLapse ? hourInSeconds : 0));
		
		if (randomizeCloudiness){
			// The drift is very slow: a change of 0.1 takes about 25 s.
			cloudiness = Mathf.MoveTowards(cloudiness, nextCloudiness, Time.deltaTime / 250f);
		}
		
		if(sunTransform==null)
			sunTransform = sun.transform;
		
		// Pitch is 0 at 6 and 18 and 90 at noon and midnight. Wrapping by 180 keeps the light
		// pointing down all night.
		sunTransform.eulerAngles = new Vector3(Mathf.Repeat(((cycle / 24) + .25f) * 360, 180), west * 360, 0); 
		
		
		int c=0;
		float offset=0f;
		bool sunrise=false;
		
		// For example, cycle 4 gives c = 0 and offset 0.4, and cycle 20 gives c = 5 and offset
		// 0.6, blending back toward keyframe 0.
		if(cycle<3){ // NIGHT
			c=0;
			offset=0;
		}
		else if(cycle<5.5f){ // BLEND - NIGHT TO Morning
			c=0;
			offset=(cycle-3)/2.5f;
		}
		else if(cycle<6.5f){ // Morning
			c=1;
			offset = cycle-5.5f;
			sunrise = true;
		}
		else if(cycle<9){ // BLEND MORNING TO DAY
			c=2;
			offset = (cycle-6.5f)/2.5f;
		}
		else if(cycle<12){ // DAY
			c=3;
			offset = 0;
		}
		else if(cycle<15){ // DAY
			c=3;
			offset = 0;
		}
		else if(cycle<17.5f){ // BLEND TO EVENING
			c=3;
			offset = (cycle-15)/2.5f;
		}
		else if(cycle<18.5f){ // EVENING
			c=4;
			offset = cycle-17.5f;
			sunrise = true;
		}
		else if(cycle<21){ // BLEND TO NIGHT
			c=5;
			offset = (cycle-18.5f)/2.5f;
		}
		else if(cycle<24f){ // NIGHT
			c=0;
			offset = 0;
		}
		
		// Keyframe 5 wraps to 0, so evening blends into night.
		int next = (c<5) ? (c+1) : 0;
		
		var sunColorTarget = Color.Lerp(colors[c].sunColor, colors[next].sunColor, offset);
		
		Shader.SetGlobalColor ("_SunColor", sunColorTarget);

		Color highGradientColorTarget = Color.Lerp(colors[c].highGradientColor, colors[next].highGradientColor, offset);
		Color lowGradientColorTarget = Color.Lerp(colors[c].lowGradientColor, colors[next].lowGradientColor, offset);
		

		Color lowGradientColor;

		Color highGradientColor=highGradientColorTarget;
		Vector3 hsv;
		Color.RGBToHSV(highGradientColor, out hsv.x, out hsv.y, out hsv.z);
		hsv.y = 0;
		Color desaturatedColor = Color.HSVToRGB(hsv.x, hsv.y, hsv.z);
		// Color.Lerp clamps t. Cloudiness below about 0.17 keeps the full color, 0.5 gives 0.8
		// grey, and about 0.58 or more gives full grey.
		highGradientColor = Color.Lerp(highGradientColorTarget, desaturatedColor, (cloudiness*1.2f-0.2f) *2);
		lowGradientColor = Color.Lerp(lowGradientColorTarget, desaturatedColor, (cloudiness*1.2f-0.2f) *2);
		
		sun.color = Color.Lerp(sunColorTarget, desaturatedColor, cloudiness);
		// The sun keyframe's alpha drives light intensity, so alpha must be set per keyframe.
		sun.intensity = sunColorTarget.a;
		
		// The storm tint applies only while the drift is off, that is during rain or a pause, and
		// reaches full strength at cloudiness 0.9.
		if (!randomizeCloudiness) {
			if (cloudiness > 0.2f && cloudiness <= 0.9f){
				highGradientColor = Color.Lerp (highGradientColor, highGradientColor * highStormFactor, (cloudiness - 0.2f) / 0.7f);
				lowGradientColor = Color.Lerp (lowGradientColor, lowGradientColor * lowStormFactor, (cloudiness - 0.2f) / 0.7f);
			}
		}

		Shader.SetGlobalColor ("_HighGradientColor", highGradientColor);
		Shader.SetGlobalColor ("_LowGradientColor", lowGradientColor);
		Shader.SetGlobalFloat ("_Cloudiness", cloudiness);
		Shader.SetGlobalFloat ("_IOTime", ioTime);
		Shader.SetGlobalFloat ("_WindSpeed", WindSpeed);
		Shader.SetGlobalFloat ("_WaveHeightMultiplyer", WaveHeightMultiplyer);
		
		// Inside the sunrise and sunset windows this falls from 1 to 0 at the middle, at 6.0 or
		// 18.0, and then rises back to 1.
		if(sunrise)
			Shader.SetGlobalFloat ("_LerpMorning", Mathf.Abs(offset*2-1));
		else
			Shader.SetGlobalFloat ("_LerpMorning", 1);
		
		RenderSettings.fogColor = lowGradientColor;
		RenderSettings.fog = true;
		
		if(Camera.main)
			Camera.main.backgroundColor = lowGradientColor;

		// The night keyword is on at exactly 6 and 18 as well.
		if (cycle > 6f && cycle < 18f)
		{	
			Shader.DisableKeyword("_NIGHT");
		
		}else{
			Shader.EnableKeyword("_NIGHT");
		}
	}
}
