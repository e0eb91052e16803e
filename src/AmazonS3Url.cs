using UnityEngine;

/// <summary>
/// Builds the bucket's url for a key; the base url is a setting of the scene.
/// </summary>
public class AmazonS3Url : MonoBehaviour
{
    public static AmazonS3Url instance;

    public string baseUrl = "";

    private void Awake()
    {
        instance = this;
    }

    public string prepareRequest(string path)
    {
        return baseUrl.TrimEnd('/') + "/" + path.TrimStart('/');
    }
}
