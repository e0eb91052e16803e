/*
 * Holds the app's fixed interface strings in four language slots and writes the chosen slot into
 * the assigned text labels. Awake fills every list, index 0 mostly in Italian and index 1 in
 * English, with 2 and 3 left empty. It then applies the language number from
 * MANAGER.instance.lingua. ChangeLanguage can be called again later to switch all labels at once.
 * Lists with no label here are public, so they can be read with the same index.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TMPro;

public class Languages : MonoBehaviour {

    /// <summary>
    /// Set in Awake; each Awake overwrites it, so the last instance to wake is the one returned.
    /// </summary>
    public static Languages instance;

    /// <summary>
    /// Labels that ChangeLanguage rewrites; any reference left unassigned is skipped.
    /// </summary>
    [Header("Riferimenti esterni")]
    public TMP_Text txtConfermaUscita;
    public TMP_Text txtConfermaEliminazione;
    /// <summary>
    /// Every label in this list receives the same confirm-delete text.
    /// </summary>
    public List<TMP_Text> txtConfermaEliminazioneFile;
    public TMP_Text txtInfoSottotitolo;
    public TMP_Text txtInfoDescrizione;
    public TMP_Text txtNetworkRiprova;
    public TMP_Text txtNetworkMancanzaConnessione;
    public TMP_Text txtNetworkChiudi;
    public TMP_Text txtNetworkNoConnessione;

    #region GENERALI
    /// <summary>
    /// Each list below is indexed by language number and needs an entry for every number passed to
    /// ChangeLanguage; all of them hold four.
    /// </summary>
    public List<string> si { get; set; }
    public List<string> no { get; set; }
    public List<string> confermaUscita { get; set; }
    public List<string> confermaEliminazione { get; set; }
    public List<string> confermaEliminazioneFile { get; set; }
    public List<string> infoSottotitolo { get; set; } 
    public List<string> infoDescrizione { get; set; }
    public List<string> tutorialInizia { get; set; } 
    public List<string> tutorialStopTutorial { get; set; } 
    public List<string> networkRiprova { get; set; } 
    public List<string> networkMancanzaConnessione { get; set; } 
    public List<string> networkChiudi { get; set; } 
    public List<string> networkNoConnessione { get; set; } 
    public List<string> infoAltreInfo1 { get; set; } 
    public List<string> infoAltreInfo2 { get; set; } 
    public List<string> infoAltreInfo3 { get; set; } 
    #endregion
    #region FLOW

    #region INIT
    /// <summary>
    /// Builds every list before calling ChangeLanguage, which reads them. MANAGER.instance must
    /// already be assigned here, since its lingua picks the first language shown.
    /// </summary>
    private void Awake()
    {
        instance = this;

        si = new List<string>();
        si.Add("SI"); si.Add("YES"); si.Add(""); si.Add("");

        no = new List<string>();
        no.Add("NO"); no.Add("NO"); no.Add(""); no.Add("");

        // The confirm prompts are shown upper-cased by ChangeLanguage, whatever case they are
        // written in here.
        confermaUscita = new List<string>();
        confermaUscita.Add("SEI SICURO DI VOLE USCIRE?"); confermaUscita.Add("Are you sure you want to leave?"); confermaUscita.Add(""); confermaUscita.Add("");

        confermaEliminazione = new List<string>();
        confermaEliminazione.Add("SEI SICURO DI VOLER ELIMINARE \nTUTTI I CONTENUTI SCARICATI?"); confermaEliminazione.Add("Are you sure you want to \nerase all the downloaded contents?"); confermaEliminazione.Add(""); confermaEliminazione.Add("");

        confermaEliminazioneFile = new List<string>();
        confermaEliminazioneFile.Add("Sei sicuro di voler eliminare\nquesto contenuto?"); confermaEliminazioneFile.Add("Are you sure you want to erase\nthis content?"); confermaEliminazioneFile.Add(""); confermaEliminazioneFile.Add("");

        infoSottotitolo = new List<string>();
        infoSottotitolo.Add("Il Trentino come non l'avevi mai visto"); infoSottotitolo.Add("Trentino like you've never seen before"); infoSottotitolo.Add(""); infoSottotitolo.Add("");

        infoDescrizione = new List<string>();
        // Slots 0 and 1 hold the same text with both languages in it, so either choice shows both.
        infoDescrizione.Add("Trentino VR brings you unique experiences and stories, you just have to choose how and where to enjoy them. The app offers two viewing modes: 360 or VR. VR requires the use of a virtual reality viewer attached to your smartphone, which we recommend for a full immersion experience. The app will constantly be updated with new content.\nThe project was created by EvviZa with the support of the APTs (Provincial Tourism Companies) in the various regions.\n--------\nTrentino VR ti regala esperienze e storie uniche, a te resta solo da scegliere come e dove viverle. L’app offre due modalità di visione: 360 o VR, quest’ultima necessita dell’uso di un visore di realtà virtuale nel quale va inserito lo smartphone, te la consigliamo per poter godere un’esperienza d’immersione completa. L’app sarà costantemente aggiornata con nuovi contenuti.\nIl progetto è stato realizzato da EvviZa con il supporto delle APT dei vari territori.");
        infoDescrizione.Add("Trentino VR brings you unique experiences and stories, you just have to choose how and where to enjoy them. The app offers two viewing modes: 360 or VR. VR requires the use of a virtual reality viewer attached to your smartphone, which we recommend for a full immersion experience. The app will constantly be updated with new content.\nThe project was created by EvviZa with the support of the APTs (Provincial Tourism Companies) in the various regions.\n--------\nTrentino VR ti regala esperienze e storie uniche, a te resta solo da scegliere come e dove viverle. L’app offre due modalità di visione: 360 o VR, quest’ultima necessita dell’uso di un visore di realtà virtuale nel quale va inserito lo smartphone, te la consigliamo per poter godere un’esperienza d’immersione completa. L’app sarà costantemente aggiornata con nuovi contenuti.\nIl progetto è stato realizzato da EvviZa con il supporto delle APT dei vari territori.");
        infoDescrizione.Add(""); infoDescrizione.Add("");

        tutorialInizia = new List<string>();
        tutorialInizia.Add("INIZIA"); tutorialInizia.Add("Start"); tutorialInizia.Add(""); tutorialInizia.Add("");

        tutorialStopTutorial = new List<string>();
        tutorialStopTutorial.Add("Non visualizzare il tutorial al prossimo avvio"); tutorialStopTutorial.Add("Do not show again"); tutorialStopTutorial.Add(""); tutorialStopTutorial.Add("");

        networkRiprova = new List<string>();
        networkRiprova.Add("RIPROVA"); networkRiprova.Add("Retry"); networkRiprova.Add(""); networkRiprova.Add("");

        networkMancanzaConnessione = new List<string>();
        networkMancanzaConnessione.Add("MANCANZA DI CONNESSIONE"); networkMancanzaConnessione.Add("Lack of connection"); networkMancanzaConnessione.Add(""); networkMancanzaConnessione.Add("");

        networkChiudi = new List<string>();
        networkChiudi.Add("CHIUDI"); networkChiudi.Add("close"); networkChiudi.Add(""); networkChiudi.Add("");

        networkNoConnessione = new List<string>();
        networkNoConnessione.Add("L'applicazione non puó essere aperta in assenza di connessione. Connettersi a una rete (mobile o WiFi) e riprovare."); networkNoConnessione.Add("The app doesn't run without a working connection. Connect to a network (mobile or WiFi) and try again."); networkNoConnessione.Add(""); networkNoConnessione.Add("");

        infoAltreInfo1 = new List<string>();
        infoAltreInfo1.Add("Spazio insufficiente per il download."); infoAltreInfo1.Add("Not enough space for download."); infoAltreInfo1.Add(""); infoAltreInfo1.Add("");
        infoAltreInfo2 = new List<string>();
        // These entries contain the markers AAA and BBB, which this class leaves as they are.
        infoAltreInfo2.Add("<b>LUOGO:</b> AAA\n<b>DATA:</b> BBB\n<b>DIMENSIONE:</b> "); infoAltreInfo2.Add("<b>LOCATION:</b> AAA\n<b>DATE:</b> BBB\n<b>DIMENSION:</b> "); infoAltreInfo2.Add(""); infoAltreInfo2.Add("");
        infoAltreInfo3 = new List<string>();
        infoAltreInfo3.Add("<b>DURATA:</b> "); infoAltreInfo3.Add("<b>DURATION:</b> "); infoAltreInfo3.Add(""); infoAltreInfo3.Add("");

        // A lingua of 2 or 3 blanks every label. A value above 3 or below 0 throws at the first
        // assigned label and leaves the rest unchanged.
        ChangeLanguage(MANAGER.instance.lingua);
    }
    #endregion

    #region CHANGE_LANUAGE
    /// <summary>
    /// Writes the entry at id into each assigned label. The three confirm prompts are upper-cased,
    /// so "Are you sure you want to leave?" shows as "ARE YOU SURE YOU WANT TO LEAVE?"; other texts
    /// keep their case. The si, no, tutorial and infoAltreInfo lists are not applied here.
    /// </summary>
    public void ChangeLanguage(int id)
    {
        if (txtConfermaUscita != null)
            txtConfermaUscita.text = confermaUscita[id].ToUpper();
        if (txtConfermaEliminazione != null)
            txtConfermaEliminazione.text = confermaEliminazione[id].ToUpper();
        // Only the list reference is checked; an empty list changes nothing.
        if (txtConfermaEliminazioneFile != null)
            foreach(var txt in txtConfermaEliminazioneFile)
                  txt.text = confermaEliminazioneFile[id].ToUpper();
        if (txtInfoSottotitolo != null)
            txtInfoSottotitolo.text = infoSottotitolo[id];
        if (txtInfoDescrizione != null)
            txtInfoDescrizione.text = infoDescrizione[id];
        if (txtNetworkRiprova != null)
            txtNetworkRiprova.text = networkRiprova[id];
        if (txtNetworkChiudi != null)
            txtNetworkChiudi.text = networkChiudi[id];
        if (txtNetworkMancanzaConnessione != null)
            txtNetworkMancanzaConnessione.text = networkMancanzaConnessione[id];
        if (txtNetworkNoConnessione != null)
            txtNetworkNoConnessione.text = networkNoConnessione[id];

    }
    #endregion
    #endregion
}
