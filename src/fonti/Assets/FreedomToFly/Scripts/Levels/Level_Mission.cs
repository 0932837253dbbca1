/*
 * Chains missions by setting NextLevel from the current scenario's ID before the base
 * Level_Scenario setup, with a shorter chain in the lite version. The win menu follows that
 * choice: "winNextLevel" when a next mission is set and "gameover" otherwise. Losses always use
 * "gameover". Weather comes from the scenario's own time of day.
 */
using System;
using UnityEngine;

public class Level_Mission : Level_Scenario
{
    protected string missionName;

    protected override void Awake()
    {
        // In the full version, each mission from 1 to 8 leads to the next one.
        if(!Master.LiteVersion)
        {
            switch (Master.CurrentScenario.ID)
            {
                case "Mission1":
                    NextLevel = "Mission2";
                    break;

                case "Mission2":
                    NextLevel = "Mission3";
                    break;

                case "Mission3":
                    NextLevel = "Mission4";
                    break;

                case "Mission4":
                    NextLevel = "Mission5";
                    break;

                case "Mission5":
                    NextLevel = "Mission6";
                    break;

                case "Mission6":
                    NextLevel = "Mission7";
                    break;

                case "Mission7":
                    NextLevel = "Mission8";
                    break;

                case "Mission8":
                    NextLevel = "Mission9";
                    break;

            }
        }
        else
        {
            // The lite version skips Mission3 and Mission6: 2 leads to 4 and 5 leads to 7. IDs
            // without a case, such as Mission9, leave NextLevel unchanged.
            switch (Master.CurrentScenario.ID)
            {
                case "Mission1":
                    NextLevel = "Mission2";
                    break;

                case "Mission2":
                    NextLevel = "Mission4";
                    break;

                case "Mission4":
                    NextLevel = "Mission5";
                    break;

                case "Mission5":
                    NextLevel = "Mission7";
                    break;

                case "Mission7":
                    NextLevel = "Mission8";
                    break;

                case "Mission8":
                    NextLevel = "Mission9";
                    break;

            }
        }
        // Runs after NextLevel has been chosen.
        base.Awake();
    }

    protected override void LoadWeatherSet()
    {
        Instantiate(Resources.Load(string.Format("WeatherSets/{0}", Master.CurrentScenario.ScenarioTime.ToUpper())));
    }

    protected override string MenuInGame_Gameover
    {
        get { return "gameover"; }
    }

    protected override string MenuInGame_Win
    {
        get {
             
            // A null or empty NextLevel, e.g. after Mission9 when nothing else set it, ends on the
            // gameover menu.
            if(string.IsNullOrEmpty(NextLevel))
            {
                return "gameover";
            }
            else
            {
                return "winNextLevel";
            }
        }
    }

}
