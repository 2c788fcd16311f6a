/*
 * Picks which tutorial message type to show next and keeps a history of every pick so one type is
 * not repeated too soon. GetMessageType tests the types in a fixed priority order. It records the
 * chosen TutorialItem in lastMessagesType, None included, and returns it.
 * IsMessageTypeInLastXMessages scans that history backwards, and GetMessagesForType maps a type to
 * the configured TutorialMessage pool that TutorialBlock picks text from.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialController : MonoBehaviour {

    public static TutorialController instance;

    public enum TutorialMessageType { Welcome = 0, SurpriseBox = 1, Battery = 2, EndChallenge = 3, StartChallenge = 4, Noob = 5, None = 6 };

    public List<TutorialItem> lastMessagesType;
    public List<TutorialMessage> messages;

    void Awake () {
        instance = this;
        lastMessagesType = new List<TutorialItem>();
	}

    public TutorialMessage GetMessagesForType(TutorialMessageType t) {
        // Returns the first pool whose type matches, or null when no pool is configured for it.
        return messages.Find(m => m.type == t);
    }

    public TutorialItem GetMessageType() {
            TutorialMessageType msgType = TutorialMessageType.None;
        int leftFloors = 0;
        // Highest priority: in a skin challenge with 1 to 3 floors left to the challenge floor
        // (target 12 at floor 10 gives leftFloors 2), unless an EndChallenge was among the last 3
        // picks.
        if (VariablesGlobales.selectedGameMode == GameMode.SkinChallenge && (MapController.instance.currentChallenge.floor - TerrainBuilder.instance.currentFloor) <= 3 && (MapController.instance.currentChallenge.floor - TerrainBuilder.instance.currentFloor) > 0 && !IsMessageTypeInLastXMessages(TutorialMessageType.EndChallenge, 3)) {
            leftFloors = (MapController.instance.currentChallenge.floor - TerrainBuilder.instance.currentFloor);
            msgType = TutorialMessageType.EndChallenge;
        } else if (VariablesGlobales.selectedGameMode == GameMode.SkinChallenge && !IsMessageTypeInLastXMessages(TutorialMessageType.StartChallenge, MapController.instance.currentChallenge.floor)) {
            msgType = TutorialMessageType.StartChallenge;
        } else if (VariablesGlobales.isNewPlayer && TerrainBuilder.instance.currentFloor == 1 && !IsMessageTypeInLastXMessages(TutorialMessageType.Welcome, 4)) {
            msgType = TutorialMessageType.Welcome;
        } else if (GameController.instance.totalPlayTimes < 20 && ScoreManager.instance.bestScore < 10 && ScoreManager.instance.currentScore < 10 && !IsMessageTypeInLastXMessages(TutorialMessageType.Noob, 6)) {
            msgType = TutorialMessageType.Noob;
        } else {
            // Only a positive height counts as an upcoming surprise floor, and it must be at most
            // 2 floors ahead.
            int floor = MapController.instance.GetNextSurpriseFloorHeight();
            if (floor > 0 && (floor - TerrainBuilder.instance.currentFloor) <= 2 && !IsMessageTypeInLastXMessages(TutorialMessageType.SurpriseBox, 3)) {
                leftFloors = (floor - TerrainBuilder.instance.currentFloor);
                msgType = TutorialMessageType.SurpriseBox;
            } else {
                int batteryFloor = MapController.instance.GetNextBatteryFloorHeight();
                if (batteryFloor > 0 && (batteryFloor - TerrainBuilder.instance.currentFloor) <= 3 && !IsMessageTypeInLastXMessages(TutorialMessageType.Battery, 3)) {
                    leftFloors = (batteryFloor - TerrainBuilder.instance.currentFloor);
                    msgType = TutorialMessageType.Battery;
                }
            }
        }

        // The history grows on every call, None included, so None picks also push older types out
        // of the look-back windows.
        TutorialItem item = new TutorialItem(msgType, leftFloors);
        lastMessagesType.Add(item);

        return item;
    }

    public bool IsMessageTypeInLastXMessages(TutorialMessageType type, int msgCount) {
        // Walks from the newest entry back msgCount entries; Count 5 with msgCount 3 checks
        // indices 4, 3 and 2. The i >= 0 test lets msgCount exceed the history length, and a
        // msgCount of 0 or less checks nothing.
        for (int i = (lastMessagesType.Count - 1); i >= (lastMessagesType.Count - msgCount); i--) {
            if (i >= 0 && lastMessagesType[i].type == type) {
                return true;
            }
        }
        return false;
    }

}
[System.Serializable]
public class TutorialItem {
    public TutorialController.TutorialMessageType type;
    public int leftFloors;

    public TutorialItem(TutorialController.TutorialMessageType type, int floors) {
        this.type = type;
        leftFloors = floors;
    }
}

[System.Serializable]
public class TutorialMessage {
    public List<string> messages;

    public TutorialController.TutorialMessageType type;
}
