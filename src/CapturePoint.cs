/*
 * Runs a networked capture zone: the master client's HoldContest loop counts red and blue heroes
 * inside CaptureRadius every TickDelay seconds and moves ControlPercent up or down. Every
 * assignment to ControlPercent goes through UpdatePointControl, which decides capture, loss and
 * reset and then redraws the fill, minimap and background. The master streams the team fields,
 * control value and fill direction to other clients, and their writes to ControlPercent replay the
 * same UI update. While a team holds the point, each tick adds team score and may spawn an NPC for
 * that team. Match start and end events start and stop the loop, and activePoint keeps a second
 * copy from running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Photon;
using UnityEngine.UI;
using System;

public class CapturePoint : Photon.MonoBehaviour
{
    
    [Header("Capture Settings")]
    public float CaptureRadius = 5f;
    public float ControlPerTick = 10f;
    public float TickDelay = 1f;
    public int tickScoreIncrease = 1;
    public float NPCSpawnDelay = 3f;
    /// <summary>
    /// Backing value for ControlPercent, kept between 0 and 100 after each UpdatePointControl. That
    /// method writes it directly to clamp at 100 or reset to 0 without re-entering the setter.
    /// </summary>
    float cp = 0f;
    [SerializeField] private UIMiniMapCapturePoint minimapCP;
    [SerializeField] private Image CaptureFill;
    [SerializeField] private Image CaptureBG;

    [Header("Team Info")]
    public PunTeams.Team HoldingTeam = PunTeams.Team.none;
    public PunTeams.Team DominatingTeam = PunTeams.Team.none;
    public PunTeams.Team ContestingTeam = PunTeams.Team.none;

    [Header("NPC Spawning")]
    private bool activePoint;
    public int minionSpawnTick;
    int minionSpawnNumber;
    public bool spawnMinions = false;
    public bool tutorialSpawner;
    public AIManager.NPCType NPCToSpawn;



    public float ControlPercent
    {
        get
        {
            return cp;
        }

        set
        {
            cp = value;
            UpdatePointControl(cp);
        }
    }




    /* Unity LifeCycle    */
    void Awake()
    {
        // Replaces the inspector values with database settings before Start and the first tick
        // read them.
        UpdateGameData();


        
    }

    

    public void Start()
    {
        // Set sizes based on capture radius
        float size = CaptureRadius * 2f;
        CaptureFill.rectTransform.sizeDelta = new Vector2(size, size);
        CaptureBG.rectTransform.sizeDelta = new Vector2(size, size);

        

        // Only OMT matches start the loop from Start. Otherwise it waits for the match-start
        // handler.
        if (GameTypeManager.Instance.GameType == GameType.OMT)
        StartCoroutine("HoldContest");
    }

    private void OnEnable()
    {
        // Both handlers run on match start in subscription order: first the loop is started or
        // stopped for this client's role, then the point is cleared.
        GameManager.OnMatchStart += OnMasterClientSwitched;
        GameManager.OnMatchStart += ResetPoint;
        GameManager.OnMatchEnd += OnMasterClientQuit;
    }

    private void OnDisable()
    {
        GameManager.OnMatchStart -= OnMasterClientSwitched;
        GameManager.OnMatchStart -= ResetPoint;
        GameManager.OnMatchEnd -= OnMasterClientQuit;
    }

    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        // Values are read in the same order they are written. The team fields are applied before
        // ControlPercent, so the UpdatePointControl call made by its setter sees the synced holder
        // and dominating team.
        if (stream.isWriting)
        {
            stream.SendNext((byte)HoldingTeam);
            stream.SendNext((byte)DominatingTeam);
            stream.SendNext((byte)ContestingTeam);
            stream.SendNext(ControlPercent);
            stream.SendNext(CaptureFill.fillClockwise);
        }
        else
        {
            HoldingTeam = (PunTeams.Team)stream.ReceiveNext();
            DominatingTeam = (PunTeams.Team)stream.ReceiveNext();
            ContestingTeam = (PunTeams.Team)stream.ReceiveNext();
            ControlPercent = (float)stream.ReceiveNext();
            CaptureFill.fillClockwise = (bool)stream.ReceiveNext();
        }
    }
    IEnumerator HoldContest()
    {
        activePoint = true;
        // The loop ends as soon as this client stops being master, and it clears activePoint on
        // exit.
        while (PhotonNetwork.isMasterClient)
        {
            // Calculate who is in the capture radius contesting.
            Collider[] nearObjects = Physics.OverlapSphere(transform.position, CaptureRadius, LayerMask.GetMask("Player"));
            int redContesters = 0;
            int blueContesters = 0;
            for (int i = 0; i < nearObjects.Length; i++)
            {
                // Skips the point's own transform and any collider without a Hero. Heroes on teams
                // other than red and blue are not counted.
                if (nearObjects[i].transform != transform && nearObjects[i].GetComponent<Hero>())
                {
                    if (nearObjects[i].GetComponent<Hero>().PlayerTeam() == PunTeams.Team.red)
                    {
                        redContesters++;
                    }
                    else if (nearObjects[i].GetComponent<Hero>().PlayerTeam() == PunTeams.Team.blue)
                    {
                        blueContesters++;
                    }
                }
            }

            // Update point control
            PunTeams.Team dominantTeam = PunTeams.Team.none;
            // A team counts only when it is alone in the radius. With both teams or nobody inside,
            // ContestingTeam becomes none and control does not move.
            if (redContesters > 0 && blueContesters == 0)
            {
                dominantTeam = PunTeams.Team.red;
            }
            else if (blueContesters > 0 && redContesters == 0)
            {
                dominantTeam = PunTeams.Team.blue;
            }

            ContestingTeam = dominantTeam;

            // If point is being contested, add or subtract from control
            if (ContestingTeam != PunTeams.Team.none)
            {
                // Point is Uncontested
                if (ContestingTeam == DominatingTeam || DominatingTeam == PunTeams.Team.none)
                {
                    // Example with ControlPerTick 10: red alone from 0 reaches 100 after ten ticks
                    // and captures. If blue is then alone, 90 clears the holder while red stays
                    // dominating. Nine more ticks reach 0 and clear the dominating team, so blue
                    // can start filling.
                    ControlPercent += ControlPerTick;
                }
                // Point is contested
                else if (ContestingTeam != DominatingTeam)
                {
                    ControlPercent -= ControlPerTick;
                }
            }

            // If point is currently held, award team score
            if (HoldingTeam != PunTeams.Team.none)
            {
                // Score is added on every held tick, including the tick that pushed control to
                // 100, because the capture already happened inside the setter.
                HoldingTeam.AddTeamScore(tickScoreIncrease);

                // minionSpawnNumber counts held ticks from 0. With minionSpawnTick 3, NPCs spawn
                // on the first held tick and on every third one after it.
                if (spawnMinions && minionSpawnNumber% minionSpawnTick == 0 )
                {
                    // Can spawn new minions if not at limit
                    if (tutorialSpawner)
                    {
                        // The tutorial spawner uses the MinonSpawner component on this object
                        // instead of the AIManager.
                        GetComponent<MinonSpawner>().SpawnOneMinion(HoldingTeam);
                    }
                    else
                    {
                        AIManager.Instance.SpawnNPC((byte)NPCToSpawn, (byte)HoldingTeam, AIManager.Instance.GetOpenID(), transform.position);
                    }
                }
                minionSpawnNumber += 1;
                
               
                
            }

            yield return new WaitForSeconds(TickDelay);
        }
        activePoint = false;
    }
    IEnumerator NPCSpawn()
    {
        while (true)
        {
            if (HoldingTeam != PunTeams.Team.none && AIManager.Instance != null && !AIManager.Instance.HasReachedNPCLimit())
            {
                AIManager.Instance.SpawnNPC((byte)NPCToSpawn, (byte)HoldingTeam, AIManager.Instance.GetOpenID(), transform.position);


                yield return new WaitForSeconds(NPCSpawnDelay);
            }
            yield return null;
        }
    }

    /* Custom Logic     */
    public void UpdatePointControl(float controlPercent)
    {
        // The capture side effects run only on the change from no holder. Later ticks and
        // CaptureTeam only clamp and redraw.
        if (controlPercent >= 100f)
        {
            if (HoldingTeam == PunTeams.Team.none)
            {
                HoldingTeam = ContestingTeam;
                DominatingTeam = ContestingTeam;
               
                
                    Hero.LocalHero.photonView.RPC("MasterPlayAudioShot", PhotonTargets.All, 6);
                
                
                photonView.RPC("TeamCaptured", PhotonTargets.All, (int)HoldingTeam);


                //Adding Score
                Collider[] nearObjects = Physics.OverlapSphere(transform.position, CaptureRadius, 256);
                // addedHeroes makes a hero with several colliders score once. Only non-bot heroes
                // friendly to the new team get personal capture score.
                ArrayList addedHeroes = new ArrayList();
                TeamExtensions.AddTeamScoreCP(DominatingTeam);
                // Counts one more held point for the team. The partial-control branch below
                // subtracts it when the holder loses control.
                TeamExtensions.AddTeamScoreCPHold(HoldingTeam,1);
                for (int i = 0; i < nearObjects.Length; i++)
                {
                    if (nearObjects[i].transform != transform && nearObjects[i].GetComponent<Hero>() && !addedHeroes.Contains(nearObjects[i].GetComponent<Hero>()))
                    {
                        if(nearObjects[i].GetComponent<Hero>().PlayerTeam().IsFriendly(DominatingTeam) && !nearObjects[i].GetComponent<Hero>().IsCharacterBot())
                        { 
                            nearObjects[i].GetComponent<Hero>().photonView.owner.AddScoreCP();
                            addedHeroes.Add(nearObjects[i].GetComponent<Hero>());
                        }
                    }
                }
            }
            cp = 100f;
        }
        else if (controlPercent > 0f)
        {
            // When the point drops below 100, the hold count added on capture is subtracted before
            // the holder is cleared.
            if (HoldingTeam != PunTeams.Team.none)
            {
                TeamExtensions.AddTeamScoreCPHold(HoldingTeam, -1);
            }
            HoldingTeam = PunTeams.Team.none;
            // A team filling a neutral point becomes dominating at once, and that choice sets the
            // fill colour.
            if (DominatingTeam == PunTeams.Team.none)
            {
                DominatingTeam = ContestingTeam;
            }
        }
        else if (controlPercent <= 0f)
        {
            // The fill direction toggles each time control reaches 0, and it is part of the
            // streamed state.
            CaptureFill.fillClockwise = !CaptureFill.fillClockwise;
            cp = 0f;
            HoldingTeam = PunTeams.Team.none;
            DominatingTeam = PunTeams.Team.none;
        }
        SetPointUI(CaptureFill);
        SetMinimapPointUI();
        CaptureBG.color = HoldingTeam.GetTeamColor();
    }

    [PunRPC]
    public void TeamCaptured(int team)
    {
        string colorString = string.Empty;
        // Teams other than red and blue leave the announcement text empty.
        if ((PunTeams.Team)team == PunTeams.Team.red)
        {
            colorString = "<color=#E65751FF>Team Red</color>";
        }
        else if ((PunTeams.Team)team == PunTeams.Team.blue)
        {
            colorString = "<color=#6BBEE2FF>Team Blue</color>";
        }

        UIInGameAnnouncement.instance.ShowAnnouncement(colorString, InGameAchievmentType.CapturePoint, name);
    }

    public Vector3 GetRandomPointInCapturePoint()
    {
        // insideUnitCircle is scaled to half the radius, and its x and y become world x and z.
        // With CaptureRadius 5, the point lands within 2.5 units of the centre horizontally, at
        // the same height.
        Vector3 randPoint = UnityEngine.Random.insideUnitCircle * (CaptureRadius / 2f);
        return transform.position + new Vector3(randPoint.x, 0f, randPoint.y);
    }

    /* Events */
    void OnMasterClientSwitched()
    {
        // Called on match start through the subscription in OnEnable. The master starts the loop
        // unless one is already running; other clients stop any loop and clear the flag.
        if (PhotonNetwork.isMasterClient && !activePoint)
        {
            StartCoroutine("HoldContest");
        }
        if (!PhotonNetwork.isMasterClient)
        {
            StopCoroutine("HoldContest");
            activePoint = false;
        }
    }

    void OnMasterClientQuit()
    {
        print("------- CP Disabled!!");
        StopCoroutine("HoldContest");
        activePoint = false;
    }

    /* Helper Functions     */
    void SetPointUI(Image img)
    {
        if (img)
        {
            // ControlPercent 40 gives a fill of 0.4. The colour follows DominatingTeam, so a
            // partly lost point keeps the previous owner's colour.
            img.fillAmount = ControlPercent / 100f;
            img.color = DominatingTeam.GetTeamColor();
        }
    }

    void SetMinimapPointUI()
    {
        minimapCP.SetTeamControl(ControlPercent / 100f, DominatingTeam);
    }

    void ResetPoint()
    {
        HoldingTeam = PunTeams.Team.none;
        DominatingTeam = PunTeams.Team.none;
        ContestingTeam = PunTeams.Team.none;
        // Going through the setter runs the 0 branch of UpdatePointControl, which also toggles the
        // fill direction and redraws the UI.
        ControlPercent = 0f;
    }

    public void CaptureTeam(PunTeams.Team team)
    {
        // Setting the holder first makes the 100 branch skip the capture announcement and scoring,
        // and DominatingTeam is left as it was.
        HoldingTeam = team;
        ControlPercent = 100f;
    }



    #region Game Data Setup

    void UpdateGameData()
    {
        try
        {
            // A missing key throws KeyNotFoundException, which is ignored. Values parsed before it
            // keep the database value; the rest keep their inspector defaults.
            TickDelay = float.Parse(GameDatabase.GetGameData("CAPTURE_POINT_TICK_DELAY"));
            NPCSpawnDelay = float.Parse(GameDatabase.GetGameData("CAPTURE_POINT_NPC_SPAWN_DELAY"));
            
            ControlPerTick = float.Parse(GameDatabase.GetGameData("SCORE_PER_TICK_PER_CAPTURE_POINT"));
            tickScoreIncrease = (int)float.Parse(GameDatabase.GetGameData("CAPTURE_POINT_TICK_SCORE"));

        }
        catch (System.Collections.Generic.KeyNotFoundException)
        {
        }
        catch (Exception e)
        {
            Debug.LogError("Unknown exception in parsing game database - " + e);
        }
    }
    #endregion

}
