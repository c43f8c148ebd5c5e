/*
 * Shows the platform user's picture and display name, copied every frame from the platform
 * wrapper's UserDisplayInfos once it reports ready; if the wrapper has none when enabled, the
 * object deactivates itself.
 */
using Platforms;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A UI component for displaying the user's profile picture and name. 
/// </summary>
public class UIGamerPic : MonoBehaviour
{
    [SerializeField] private RawImage userImage;
    [SerializeField] private Text userName;
    [SerializeField] private GameObject buttonHintsContainer;

    private void Update()
    {
        // Until IsInfoReady returns true, the image and name keep whatever they already held.
        if (SingletonComponent<GenericPlatformWrapper>.Instance.UserDisplayInfos != null && SingletonComponent<GenericPlatformWrapper>.Instance.UserDisplayInfos.IsInfoReady())
            UpdateInfo();
    }

    void OnEnable()
    {
        if (SingletonComponent<GenericPlatformWrapper>.Instance.UserDisplayInfos == null)
        {
            // While the object is inactive, Update no longer runs, so nothing touches the missing
            // info.
            gameObject.SetActive(false);
            return;
        }

        if (buttonHintsContainer != null)
            buttonHintsContainer.SetActive(false);
    }

    private void UpdateInfo()
    {
        userImage.texture = SingletonComponent<GenericPlatformWrapper>.Instance.UserDisplayInfos.TexGamerPicture;
        userName.text = SingletonComponent<GenericPlatformWrapper>.Instance.UserDisplayInfos.GamerDisplayName;
    }
}
