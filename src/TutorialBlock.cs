/*
 * Turns two rows of a floor into an in-world tutorial sign and fills it with a message. Init hides
 * the inner blocks of rows startIndex and startIndex + 1, centres this object over that gap and
 * turns it to suit the camera setup. It then calls SetMessage. SetMessage asks TutorialController
 * for the message pool of currentMessage.type, picks one entry at random, localizes it, and places
 * the text and an optional icon sprite according to the type. Init sets currentMessage before
 * SetMessage reads it.
 */
using UnityEngine;

public class TutorialBlock : MonoBehaviour {

    public TMPro.TextMeshPro text;
    public SpriteRenderer mSprite;
    /// <summary>
    /// Type and floor count chosen by TutorialController.GetMessageType; leftFloors fills the '*'
    /// placeholder for the types that show a count.
    /// </summary>
    public TutorialItem currentMessage;
    
    public Sprite surpriseBoxIcon;
    public Sprite batteryIcon;
    public Sprite chestIcon;

    public void Init(FloorCubeInfo floor, int startIndex, TutorialItem item) {
        currentMessage = item;
        // Rows startIndex and startIndex + 1 are both read, so the floor needs at least startIndex
        // + 2 rows.
        BlockRow row1 = floor.rows[startIndex];

        foreach (var block in row1.blocks) {
            // Columns 0 and floorWidth - 1 stay visible as borders and only the interior is
            // hidden; with floorWidth 9, columns 1 to 7 vanish.
            if (block.column > 0 && block.column < TerrainBuilder.instance.floorWidth - 1) {
                block.ShowBlock(false);
            }
        }
        BlockRow row2 = floor.rows[startIndex + 1];

        foreach (var block in row2.blocks) {
            if (block.column > 0 && block.column < TerrainBuilder.instance.floorWidth - 1) {
                block.ShowBlock(false);
            }
        }

        // X is the middle of the column range (floorWidth 9 gives 4), Y is the floor's world
        // height, and Z lies halfway between the two hidden rows (rows 6 and 7 give 6.5).
        transform.position = new Vector3((TerrainBuilder.instance.floorWidth - 1) / 2f, floor.floorHeight * TerrainBuilder.instance.floorTamY, (row1.rowIndex + row2.rowIndex) / 2f);
        // Flips the sign's right axis between +Z and -Z so it faces the camera in either starting
        // configuration.
        transform.right = TerrainBuilder.instance.initialCameraConfiguration ? Vector3.forward : -Vector3.forward;
        SetMessage();
    }

    public void SetMessage() {
        // The icon starts hidden and only the types that use it turn it back on, so setting a
        // block again does not keep the previous icon.
        mSprite.gameObject.SetActive(false);
        TutorialMessage _msg = TutorialController.instance.GetMessagesForType(currentMessage.type);
        // Integer Random.Range excludes its maximum, so any index from 0 to Count - 1 can be
        // picked.
        string txtMsg = Localization.Get(_msg.messages[Random.Range(0, _msg.messages.Count)]);
        // dir points opposite the sign's forward; text shifts 0.5 along it while the icon sits 2
        // units the other way, keeping the two side by side.
        Vector3 dir = -transform.forward;

        if (currentMessage.type == TutorialController.TutorialMessageType.Noob) {
            text.fontSize = 2f;
            text.transform.position = transform.position + (Vector3.up) * 0.55f;
            text.text = txtMsg;
        } else if (currentMessage.type == TutorialController.TutorialMessageType.SurpriseBox) {
            text.fontSize = 2.5f;
            // The '*' in the localized string becomes the number of floors left, e.g. "2".
            string texto = txtMsg.Replace("*", currentMessage.leftFloors.ToString());
            text.text = texto;
            text.transform.position = transform.position + (Vector3.up) * 0.55f + dir * 0.5f;
            mSprite.transform.position = transform.position + (Vector3.up) * 0.55f - dir * 2f;
            mSprite.transform.localScale = new Vector3(6, 6, 1);
            mSprite.gameObject.SetActive(true);
            mSprite.sprite = surpriseBoxIcon;
        } else if (currentMessage.type == TutorialController.TutorialMessageType.Battery) {
            text.fontSize = 2.5f;
            string texto = txtMsg.Replace("*", currentMessage.leftFloors.ToString());
            text.text = texto;
            text.transform.position = transform.position + (Vector3.up) * 0.55f + dir * 0.5f;
            mSprite.transform.position = transform.position + (Vector3.up) * 0.55f - dir * 2f;
            mSprite.transform.localScale = new Vector3(3, 3, 1);
            mSprite.gameObject.SetActive(true);
            mSprite.sprite = batteryIcon;
        } else if (currentMessage.type == TutorialController.TutorialMessageType.Welcome) {
            text.fontSize = 2f;
            text.text = txtMsg;
            text.transform.position = transform.position + (Vector3.up) * 0.55f;
        } else if (currentMessage.type == TutorialController.TutorialMessageType.EndChallenge) {
            text.fontSize = 1.9f;
            string texto = txtMsg.Replace("*", currentMessage.leftFloors.ToString());
            text.text = texto;
            text.transform.position = transform.position + (Vector3.up) * 0.55f;
            mSprite.transform.position = transform.position + (Vector3.up) * 0.55f - dir * 2f;
            mSprite.transform.localScale = new Vector3(3, 3, 1);
            mSprite.gameObject.SetActive(true);
            mSprite.sprite = chestIcon;
        } else if (currentMessage.type == TutorialController.TutorialMessageType.StartChallenge) {
            text.fontSize = 1.9f;
            // Unlike the other types, the number shown here is the challenge's target floor, not
            // leftFloors.
            string texto = txtMsg.Replace("*", MapController.instance.currentChallenge.floor.ToString());
            text.text = texto;
            text.transform.position = transform.position + (Vector3.up) * 0.55f;
            mSprite.transform.position = transform.position + (Vector3.up) * 0.55f - dir * 2f;
            mSprite.transform.localScale = new Vector3(3, 3, 1);
            mSprite.gameObject.SetActive(true);
            mSprite.sprite = chestIcon;
        }
    }
}
