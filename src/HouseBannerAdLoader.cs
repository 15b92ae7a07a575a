using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.IO;

/// <summary>
/// Shows a house banner ad that fades in. When the player exits, the banner moves to the screen
/// center and grows to 1.5 times its size, and then an exit button appears.
/// </summary>
public class HouseBannerAdLoader : MonoBehaviour
{
    public bool isTest = false;

    public Transform bannerPlaceholder = null;
	
	public RectTransform exitBgPanel = null;
	public Button exitButton = null;
	
	public float animationSpeed = 1.5f; // the xrate at which the banner image fade in
	private float exitSequenceSpeed = 5f; // the rate at which the banner image moves and grows during the exit sequence
	
	private bool exitSequenceStarted = false; // flag indecating the exit sequence has started.
	
	private Vector2 bannerPosition = Vector3.zero; // the current anchor position of the banner image. used to animate the banner moving to the center.

    private bool IsFadingIn = false;

    private bool bannerClicked = false;

    public static string BANNER_AD_IMAGE_PATH = null;
    public static string BANNER_AD_URL = null;

    private Image bannerImage = null;

    /// <summary>
    /// Static, so the value outlives scene reloads. The first Start in a process neither requests
    /// nor shows a banner; only later Starts do.
    /// </summary>
    private static bool isFirstStart = true;

    void Awake()
    {
        //locate the image component, set it transparent and disable the exit stuff
        bannerImage = bannerPlaceholder.GetComponent<Image>();
        bannerImage.color = Color.clear;
		exitBgPanel.gameObject.SetActive(false);
		exitButton.gameObject.SetActive(false);
		
		exitButton.onClick.AddListener(() => { OnExitClicked(); });
		
		bannerClicked = false;
	}
	
	void Start()
	{
        if (isTest)
        {
            bannerImage.color = Color.white;
            return;
        }

        bannerPlaceholder.gameObject.SetActive(false);

		// On the first start the banner stays hidden. StartExitSequence then finds it inactive and
		// quits straight away.
		if (isFirstStart) {
			isFirstStart = false;
			return;
		}

		// If either static is unset, the native side is asked for an ad. Otherwise the path and
		// URL cached by an earlier scene are reused.
		if(BANNER_AD_IMAGE_PATH == null || BANNER_AD_URL == null)
        {
            RequestBannerAd();
        }
        else
        {
            PrepareAndLoad();
        }
    }

    void Update()
    {
        if (IsFadingIn)
        {
            bannerPlaceholder.gameObject.SetActive(true);
            
            // Each frame closes a fixed fraction of the remaining gap. At speed 1.5 and 60 fps
            // that is 2.5%, so the alpha only approaches 1 and is snapped to white at 0.95.
            bannerImage.color = Color.Lerp(bannerImage.color,
                Color.white,
                animationSpeed * Time.deltaTime);

            if (bannerImage.color.a >= 0.95f)
            {
                bannerImage.color = Color.white;
                IsFadingIn = false;
            }
        }
		
		if (exitSequenceStarted)
		{
			UpdateExitSequence();
		}
	}

    public void SetBannerAdUrl(string bannerAdUrl)
    {
        BANNER_AD_URL = bannerAdUrl;
    }

    public void OnBannerAdAvailable(string imagePath)
    {
        BANNER_AD_IMAGE_PATH = imagePath;
        PrepareAndLoad();
    }
    public void PrepareAndLoad()
    {
        bannerPlaceholder.gameObject.SetActive(false);
        bannerPlaceholder.gameObject.SetActive(true);
        StartCoroutine(LoadImage());

        bannerPlaceholder.GetComponent<Button>().onClick.AddListener(() => { OnBannerClicked(); });
    }
    public IEnumerator LoadImage()
    {
        WWW www = new WWW("file://" + BANNER_AD_IMAGE_PATH);
        // Until the request is done, www.texture is only a dummy image.
        yield return www;
        try
        {
            if (www.texture != null)
            {
                // The sprite rect is a fixed 480 by 320 from the bottom-left corner, so the
                // texture has to be at least that large.
                Sprite imageSprite = Sprite.Create(www.texture, new Rect(0, 0, 480, 320), Vector2.zero);
                bannerPlaceholder.GetComponent<Image>().sprite = imageSprite;
            }
            else
            {
                // A banner left hidden here makes StartExitSequence quit without the animation.
                bannerPlaceholder.gameObject.SetActive(false);
            }
        }
        catch(System.Exception e)
        {
            Debug.LogError(e);
            bannerPlaceholder.gameObject.SetActive(false);
        }
        www.Dispose();

        // The banner was hidden above when the picture is missing or too small; it then stays hidden.
        IsFadingIn = bannerPlaceholder.gameObject.activeSelf;
    }

    public static void RequestBannerAd()
    {
        try
        {
            AndroidJavaClass activityClass = new
        AndroidJavaClass("com.ixmelix.unity.NativeHandler");

            if (activityClass != null)
            {
                activityClass.CallStatic("requestBannerAd");
            }
        }
        catch(Exception e)
        {
            Debug.LogError("requestBannerAd error: " + e);
        }
    }

    public void OnBannerClicked()
    {
        bannerClicked = true;
        NativeHandler.GoToUrl(BANNER_AD_URL);
    }
	
	/// <summary>
	/// Quits at once when the exit UI is not assigned, the banner is not showing, or the ad was
	/// already clicked. Otherwise only the first call starts the animation; while the panel is
	/// active, further calls do nothing.
	/// </summary>
	public void StartExitSequence()
	{
		// if for what ever reason the house ad does not appear when the player wants to exit the app, just quit the app.
		if (exitBgPanel == null || exitButton == null || !bannerPlaceholder.gameObject.activeSelf || bannerClicked)
		{
			Application.Quit();
			return;
		}
		
		if (!exitBgPanel.gameObject.activeSelf)
		{
			exitBgPanel.gameObject.SetActive(true);
			exitSequenceStarted = true;
		}
	}
	
	public void UpdateExitSequence()
	{
		// The scale lerps toward 1.5 and never lands on it exactly, so 1.49 counts as finished.
		if (bannerPlaceholder.GetComponent<RectTransform>().localScale.x >= 1.49f)
		{
			exitButton.gameObject.SetActive(true);
			exitSequenceStarted = false;
		}
		else
		{
			// bannerPosition starts at (0,0). Anchors and pivot move together from the bottom-left
			// toward (0.5,0.5), so the banner slides to the center.
			bannerPosition = Vector3.Lerp(bannerPosition, new Vector2(0.5f, 0.5f), exitSequenceSpeed * Time.deltaTime);
			
			bannerPlaceholder.GetComponent<RectTransform>().anchorMax = bannerPosition;
			bannerPlaceholder.GetComponent<RectTransform>().anchorMin = bannerPosition;
			bannerPlaceholder.GetComponent<RectTransform>().pivot = bannerPosition;
			
			bannerPlaceholder.GetComponent<RectTransform>().localScale = Vector3.Lerp(bannerPlaceholder.GetComponent<RectTransform>().localScale,
				new Vector2(1.5f, 1.5f),
				exitSequenceSpeed * Time.deltaTime);
		}
	}

	public void OnExitClicked()
	{
		Application.Quit();
	}
}
