/*
 * Sets this renderer's background texture, either a default from MANAGER or a cover image cached
 * in a local file. ApplyBgdCover, run as a coroutine, downloads and caches the image when
 * IsFileUpdated returns false, otherwise reads the file, and then destroys the texture shown
 * before.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class background_Mgr : MonoBehaviour {

    [SerializeField]
    private Material m_material;
    [SerializeField]
    Texture2D m_texture;

	// Use this for initialization
	void Awake () {
        // Renderer.material gives this renderer its own material instance; MANAGER.instance must
        // already be set here.
        m_material = GetComponent<Renderer>().material;

        SetBackgroundDefault();
    }

    public IEnumerator ApplyBgdCover(string m_key, int m_timestamp, string m_filePath, string m_url)
    {
        Texture2D m_oldTexture = m_texture;
        if (!gg_UTILITY.UTILITY.IsFileUpdated(m_key, m_timestamp, m_filePath))
        {
            if (!gg_WEB_REQUEST.gg_WebRequest.instance.isOnline)
            {
                // When offline, the default is shown and m_texture is left as it was.
                m_material.SetTexture("_MainTex", MANAGER.instance.imgBgdDefault);
                Debug.Log("<color=orange>SERVER non raggiungibile</color>");
                yield break;
            }

            Debug.Log("<color=orange>Background SCARICATO dal SERVER</color>");

            // The callback stores the download, which is then saved as JPG with its timestamp
            // recorded under m_key.
            yield return gg_WEB_REQUEST.gg_WebRequest.instance.GetTexture(AmazonS3Url.instance.prepareRequest(m_url), value => m_texture = value);

            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(m_filePath));
            System.IO.File.WriteAllBytes(m_filePath, m_texture.EncodeToJPG());
            PlayerPrefs.SetInt(m_key, m_timestamp);
        }
        else
        {
            Debug.Log("<color=orange>Background CARICATO da LOCALE</color>");

            m_texture = new Texture2D(4096, 4096, TextureFormat.ASTC_RGB_8x8, false);
            // LoadImage replaces the placeholder's size and format with those of the decoded file.
            m_texture.LoadImage(System.IO.File.ReadAllBytes(m_filePath));
        }

        m_material.SetTexture("_MainTex", m_texture);
        // The texture shown before is released once replaced.
        if (m_oldTexture != null && m_oldTexture != m_texture) {
            Destroy(m_oldTexture);
        }
    }

    public void SetBackgroundDefault()
    {
        m_material.SetTexture("_MainTex", MANAGER.instance.imgBgdDefault);
    }
}
