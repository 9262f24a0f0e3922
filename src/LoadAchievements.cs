/*
 * Turns a flat string array from the platform, six fields per achievement, into the static
 * myAchiev records, then reconciles them with the local state held in Achievements.ach. Each
 * record with state 0 whose matching PlayerPrefs key is not 1 gets its local flag and key set, and
 * for most of these progress also rises by 1. For the four counted distance achievements the step
 * counts are compared: a higher remote count replaces the local one and its excess is added to
 * progress, while a higher local count is sent back through GameServices.IncrementAchiev.
 * Achievements.ach must already be assigned.
 */
using UnityEngine;
using System;

public class LoadAchievements : MonoBehaviour
{
    /// <summary>
    /// Becomes true once ParseAchievs has filled myAchiev, just before the reconciliation runs.
    /// </summary>
    public static bool ready = false;

    public static achiev[] myAchiev = null;

    /// <summary>
    /// The fields follow the order of each six-entry group in the parsed array: name, state, type,
    /// id, current steps, total steps.
    /// </summary>
    public struct achiev
    {
        public string name;
        public int state;
        public int type;

        public string id;

        public int currentSteps;
        public int totalSteps;

        public achiev(string name, int state, int type, string id, int currentSteps, int totalSteps)
        {
            this.name = name;
            this.state = state;
            this.type = type;

            this.id = id;

            this.currentSteps = currentSteps;
            this.totalSteps = totalSteps;

        }

        public override string ToString()
        {
            return string.Format("({0}, {1}, {2}, {3}, {4}, {5})", name, state, type, id, currentSteps, totalSteps);
        }
    }

    public static void ParseAchievs(string[] data)
    {
        // The input length should be a multiple of six: 12 entries give an array of 2 and loop
        // indexes 0 and 1. The entries at offsets 1, 2, 4 and 5 must parse as integers, or
        // int.Parse throws.
        myAchiev = new achiev[(int)Math.Round(data.Length / 6f)];

        for(int i = 0; i < data.Length / 6f; i++)
        {
            myAchiev[i] = new achiev(data[i * 6], int.Parse(data[i * 6 + 1]), int.Parse(data[i * 6 + 2]), data[i * 6 + 3], int.Parse(data[i * 6 + 4]), int.Parse(data[i * 6 + 5]));
        }

        ready = true;
        CheckAchievs();
    }

    /// <summary>
    /// Matches each record by its id string; records whose id is not listed below are skipped.
    /// </summary>
    public static void CheckAchievs()
    {
        for(int i = 0; i < myAchiev.Length; i++)
        {
            if(myAchiev[i].id == "ACHIEVEMENT_ID_FIVE_GAMES")
            {
                // A state of 0 with a local key other than 1 copies the unlock locally, saves it
                // and adds 1 to progress, so it counts only once.
                if (myAchiev[i].state == 0 && PlayerPrefs.GetInt("PlayXGames0", 0) != 1)
                {
                    Achievements.ach.playXgames[0] = true;
                    PlayerPrefs.SetInt("PlayXGames0", 1);
                    Achievements.ach.progress += 1;
                }
            }
            else if(myAchiev[i].id == "ACHIEVEMENT_ID_TEN_GAMES")
            {
                if (myAchiev[i].state == 0 && PlayerPrefs.GetInt("PlayXGames1", 0) != 1)
                {
                    Achievements.ach.playXgames[1] = true;
                    PlayerPrefs.SetInt("PlayXGames1", 1);
                    Achievements.ach.progress += 1;
                }
            }
            else if (myAchiev[i].id == "ACHIEVEMENT_ID_TWENTY_GAMES")
            {
                if (myAchiev[i].state == 0 && PlayerPrefs.GetInt("PlayXGames2", 0) != 1)
                {
                    Achievements.ach.playXgames[2] = true;
                    PlayerPrefs.SetInt("PlayXGames2", 1);
                    Achievements.ach.progress += 1;
                }
            }
            else if (myAchiev[i].id == "ACHIEVEMENT_ID_FIFTY_GAMES")
            {
                if (myAchiev[i].state == 0 && PlayerPrefs.GetInt("PlayXGames3", 0) != 1)
                {
                    Achievements.ach.playXgames[3] = true;
                    PlayerPrefs.SetInt("PlayXGames3", 1);
                    Achievements.ach.progress += 1;
                }
            }
            else if (myAchiev[i].id == "ACHIEVEMENT_ID_HUNDRED_GAMES")
            {
                if (myAchiev[i].state == 0 && PlayerPrefs.GetInt("PlayXGames4", 0) != 1)
                {
                    Achievements.ach.playXgames[4] = true;
                    PlayerPrefs.SetInt("PlayXGames4", 1);
                    Achievements.ach.progress += 1;
                }
            }
            else if (myAchiev[i].id == "ACHIEVEMENT_ID_METERS_1500")
            {
                if (myAchiev[i].state == 0 && PlayerPrefs.GetInt("TotalDistance0", 0) != 1)
                {
                    Achievements.ach.totalDistance[0] = true;
                    PlayerPrefs.SetInt("TotalDistance0", 1);
                    Achievements.ach.progress += 1;
                }
            }
            else if (myAchiev[i].id == "ACHIEVEMENT_ID_METERS_3000")
            {
                if (myAchiev[i].state == 0 && PlayerPrefs.GetInt("TotalDistance1", 0) != 1)
                {
                    Achievements.ach.totalDistance[1] = true;
                    PlayerPrefs.SetInt("TotalDistance1", 1);
                    Achievements.ach.progress += 1;
                }
            }
            else if (myAchiev[i].id == "ACHIEVEMENT_ID_METERS_5000")
            {
                if (myAchiev[i].state == 0 && PlayerPrefs.GetInt("TotalDistance2", 0) != 1)
                {
                    Achievements.ach.totalDistance[2] = true;
                    PlayerPrefs.SetInt("TotalDistance2", 1);
                    Achievements.ach.progress += 1;
                }
            }
            else if (myAchiev[i].id == "ACHIEVEMENT_ID_METERS_10000")
            {
                if (myAchiev[i].state == 0 && PlayerPrefs.GetInt("TotalDistance3", 0) != 1)
                {
                    Achievements.ach.totalDistance[3] = true;
                    PlayerPrefs.SetInt("TotalDistance3", 1);
                    Achievements.ach.progress += 1;
                }
            }
            else if (myAchiev[i].id == "ACHIEVEMENT_ID_METERS_20000")
            {
                if (myAchiev[i].state == 0 && PlayerPrefs.GetInt("TotalDistance4", 0) != 1)
                {
                    Achievements.ach.totalDistance[4] = true;
                    PlayerPrefs.SetInt("TotalDistance4", 1);
                    Achievements.ach.progress += 1;
                }
            }
            else if (myAchiev[i].id == "ACHIEVEMENT_ID_METERS_50000")
            {
                if (myAchiev[i].state == 0 && PlayerPrefs.GetInt("TotalDistance5", 0) != 1)
                {
                    Achievements.ach.totalDistance[5] = true;
                    PlayerPrefs.SetInt("TotalDistance5", 1);
                    Achievements.ach.progress += 1;
                }
            }
            else if (myAchiev[i].id == "ACHIEVEMENT_ID_DONT_MOVE")
            {
                if (myAchiev[i].state == 0 && PlayerPrefs.GetInt("dontMove0", 0) != 1)
                {
                    Achievements.ach.dontMove[0] = true;
                    PlayerPrefs.SetInt("dontMove0", 1);
                    Achievements.ach.progress += 1;
                }
            }
            else if (myAchiev[i].id == "ACHIEVEMENT_ID_COLD_BLOOD")
            {
                if (myAchiev[i].state == 0 && PlayerPrefs.GetInt("dontMove1", 0) != 1)
                {
                    Achievements.ach.dontMove[1] = true;
                    PlayerPrefs.SetInt("dontMove1", 1);
                    Achievements.ach.progress += 1;
                }
            }
            else if (myAchiev[i].id == "ACHIEVEMENT_ID_LEFTY")
            {
                if (myAchiev[i].state == 0 && PlayerPrefs.GetInt("onTheEdgeL0", 0) != 1)
                {
                    Achievements.ach.onTheEdgeL[0] = true;
                    PlayerPrefs.SetInt("onTheEdgeL0", 1);
                    Achievements.ach.progress += 1;
                }
            }
            else if (myAchiev[i].id == "ACHIEVEMENT_ID_LEFTY_STUBBORN_SWIMMER")
            {
                if (myAchiev[i].state == 0 && PlayerPrefs.GetInt("onTheEdgeL1", 0) != 1)
                {
                    Achievements.ach.onTheEdgeL[1] = true;
                    PlayerPrefs.SetInt("onTheEdgeL1", 1);
                    Achievements.ach.progress += 1;
                }
            }
            else if (myAchiev[i].id == "ACHIEVEMENT_ID_RIGHTY")
            {
                if (myAchiev[i].state == 0 && PlayerPrefs.GetInt("onTheEdgeR0", 0) != 1)
                {
                    Achievements.ach.onTheEdgeR[0] = true;
                    PlayerPrefs.SetInt("onTheEdgeR0", 1);
                    Achievements.ach.progress += 1;
                }
            }
            else if (myAchiev[i].id == "ACHIEVEMENT_ID_RIGHTY_STUBBORN_SWIMMER")
            {
                if (myAchiev[i].state == 0 && PlayerPrefs.GetInt("onTheEdgeR1", 0) != 1)
                {
                    Achievements.ach.onTheEdgeR[1] = true;
                    PlayerPrefs.SetInt("onTheEdgeR1", 1);
                    Achievements.ach.progress += 1;
                }
            }
            else if (myAchiev[i].id == "ACHIEVEMENT_ID_PRECISE_SWIMMER")
            {
                if (myAchiev[i].state == 0 && PlayerPrefs.GetInt("DieOn0", 0) != 1)
                {
                    Achievements.ach.dieOn[0] = true;
                    PlayerPrefs.SetInt("DieOn0", 1);
                    Achievements.ach.progress += 1;
                }
            }
            else if (myAchiev[i].id == "ACHIEVEMENT_ID_SYNCHRONIC_SWIMMER")
            {
                if (myAchiev[i].state == 0 && PlayerPrefs.GetInt("DieOn1", 0) != 1)
                {
                    Achievements.ach.dieOn[1] = true;
                    PlayerPrefs.SetInt("DieOn1", 1);
                    Achievements.ach.progress += 1;
                }
            }
            else if (myAchiev[i].id == "ACHIEVEMENT_ID_PERFECT_SWIMMER")
            {
                if (myAchiev[i].state == 0 && PlayerPrefs.GetInt("DieOn2", 0) != 1)
                {
                    Achievements.ach.dieOn[2] = true;
                    PlayerPrefs.SetInt("DieOn2", 1);
                    Achievements.ach.progress += 1;
                }
            }
            else if (myAchiev[i].id == "ACHIEVEMENT_ID_PRO_SWIMMER")
            {
                // Like Achievements.CheckDistance, the distance flag is set without changing
                // progress, because the step counts below carry the progress.
                if (myAchiev[i].state == 0 && PlayerPrefs.GetInt("Distance0", 0) != 1)
                {
                    Achievements.ach.distance[0] = true;
                    PlayerPrefs.SetInt("Distance0", 1);
                }

                // Remote 12 against local 9 sets the local count and key to 12 and adds 3 to
                // progress; local 15 against remote 12 sends an increment of 3 instead; equal
                // counts do nothing.
                if(myAchiev[i].currentSteps > Achievements.ach.distance250)
                {
                    int steps = myAchiev[i].currentSteps - Achievements.ach.distance250;

                    Achievements.ach.distance250 = myAchiev[i].currentSteps;
                    PlayerPrefs.SetInt("Distance250", myAchiev[i].currentSteps);
                    Achievements.ach.progress += steps;
                }
                else if (myAchiev[i].currentSteps < Achievements.ach.distance250)
                {
                    int steps = Achievements.ach.distance250 - myAchiev[i].currentSteps;

                    GameServices.IncrementAchiev(AchievID.ProSwimmer, steps);
                }
            }
            else if (myAchiev[i].id == "ACHIEVEMENT_ID_EXPERIENCED_SWIMMER")
            {
                // Same flag and step reconciliation as above, for the 500 threshold count.
                if (myAchiev[i].state == 0 && PlayerPrefs.GetInt("Distance1", 0) != 1)
                {
                    Achievements.ach.distance[1] = true;
                    PlayerPrefs.SetInt("Distance1", 1);
                }

                if (myAchiev[i].currentSteps > Achievements.ach.distance500)
                {
                    int steps = myAchiev[i].currentSteps - Achievements.ach.distance500;

                    Achievements.ach.distance500 = myAchiev[i].currentSteps;
                    PlayerPrefs.SetInt("Distance500", myAchiev[i].currentSteps);
                    Achievements.ach.progress += steps;
                }
                else if (myAchiev[i].currentSteps < Achievements.ach.distance500)
                {
                    int steps = Achievements.ach.distance500 - myAchiev[i].currentSteps;

                    GameServices.IncrementAchiev(AchievID.EperiencedSwimmer, steps);
                }
            }
            else if (myAchiev[i].id == "ACHIEVEMENT_ID_EXTREME_SWIMMER")
            {
                // Same reconciliation for the 750 threshold count.
                if (myAchiev[i].state == 0 && PlayerPrefs.GetInt("Distance2", 0) != 1)
                {
                    Achievements.ach.distance[2] = true;
                    PlayerPrefs.SetInt("Distance2", 1);
                }

                if (myAchiev[i].currentSteps > Achievements.ach.distance750)
                {
                    int steps = myAchiev[i].currentSteps - Achievements.ach.distance750;

                    Achievements.ach.distance750 = myAchiev[i].currentSteps;
                    PlayerPrefs.SetInt("Distance750", myAchiev[i].currentSteps);
                    Achievements.ach.progress += steps;
                }
                else if (myAchiev[i].currentSteps < Achievements.ach.distance750)
                {
                    int steps = Achievements.ach.distance750 - myAchiev[i].currentSteps;

                    GameServices.IncrementAchiev(AchievID.ExtremeSwimmer, steps);
                }
            }
            else if (myAchiev[i].id == "ACHIEVEMENT_ID_REACH_TO_THE_EDGE_OF_UNIVERSE")
            {
                // Same reconciliation for the 1000 threshold count, whose local count DieOn caps
                // at 5.
                if (myAchiev[i].state == 0 && PlayerPrefs.GetInt("Distance3", 0) != 1)
                {
                    Achievements.ach.distance[3] = true;
                    PlayerPrefs.SetInt("Distance3", 1);
                }

                if (myAchiev[i].currentSteps > Achievements.ach.distance1000)
                {
                    int steps = myAchiev[i].currentSteps - Achievements.ach.distance1000;

                    Achievements.ach.distance1000 = myAchiev[i].currentSteps;
                    PlayerPrefs.SetInt("Distance1000", myAchiev[i].currentSteps);
                    Achievements.ach.progress += steps;
                }
                else if (myAchiev[i].currentSteps < Achievements.ach.distance1000)
                {
                    int steps = Achievements.ach.distance1000 - myAchiev[i].currentSteps;

                    GameServices.IncrementAchiev(AchievID.ReachToTheEdgeOfUniverse, steps);
                }
            }
        }
    }
}
