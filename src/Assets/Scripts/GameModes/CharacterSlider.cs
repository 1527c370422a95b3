/*
 * Lines up every character side by side under this object and lets the user slide the row
 * horizontally to pick one. Update turns mouse or touch drag into x movement clamped to clampMin
 * and clampMax, and keeps 20 frames of history so the row coasts after release. CheckNearest moves
 * nearestID toward the character closest to snapObject and shows it in CharacterUI.
 * OffsetCharacter eases that character forward, and PutBackCharacter returns the previous one to
 * its slot.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class CharacterSlider : MonoBehaviour
{
    public Vector3 spacing;
    public float moveSpeed = 1f;
    public float clampMin { get; private set; }
    public float clampMax { get; private set; } 
    private Vector3 moveVector = Vector3.zero;
    private Vector2 delta = Vector2.zero;
    private float movAverageX;

    private Vector2 resolutionCorrection = Vector2.zero;

    private List<float> movArrayX = new List<float>();
    private float frameCounter = 20;

    public Transform snapObject;
    private int nearestID;

    private List<Transform> createdCharacters = new List<Transform>();

    private CharacterUI uiInfo;

    bool filtered;

    private void Awake()
    {
        for (int i = 0; i < MainController.instance.characterList.Count; i++)
        {
            CreateCharacter(i);
        }
        uiInfo = FindObjectOfType<CharacterUI>();
        // The row may move left by (count - 1) scaled spacings, so 5 characters with spacing.x 2
        // and scale 1 give a clampMin of -8.
        clampMin = - ((createdCharacters.Count - 1) * spacing.x * transform.localScale.x);
        clampMax = transform.position.x;
    }

    private void Start()
    {
        resolutionCorrection = new Vector2(1f/Screen.width,1f/Screen.height);
        // The current character's ID is used as its index in the row and list, so IDs must match
        // list positions.
        float posX = - (MainController.instance.currentCharacter.ID * spacing.x) * transform.localScale.x;
        transform.position = new Vector3(posX, transform.position.y, transform.position.z);
        nearestID = MainController.instance.currentCharacter.ID;
        uiInfo.Show(MainController.instance.characterList[nearestID]);
        CheckNearest();
    }

    private void CreateCharacter(int index)
    {
        GameObject character = Instantiate(Resources.Load("Characters/" + MainController.instance.characterList[index].Prefab)) as GameObject;
        character.name = "character"+index;
        character.transform.SetParent(transform, false);
        character.transform.localPosition = Vector3.Scale(spacing, new Vector3(index,1,1) );
        createdCharacters.Add(character.transform);
    }


	// Update is called once per frame
	void Update ()
    {
        delta = Vector2.zero;
        // filtered is decided only when a press begins. A press that starts over a UI element
        // ignores dragging until the next press.
        if(Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
            filtered = EventSystem.current.IsPointerOverGameObject();
        else if( Input.GetMouseButtonDown(0) )
            filtered = EventSystem.current.IsPointerOverGameObject();

        if(!filtered)
        {
            if(Input.touchCount > 0)
            {
                Touch touch = Input.GetTouch(0);
                if(touch.phase == TouchPhase.Moved)
                    delta = Vector2.Scale(touch.deltaPosition, resolutionCorrection ) / (touch.deltaTime == 0 ? 0.1f : touch.deltaTime) * moveSpeed;
            }
            else if( Input.GetMouseButton(0) )
                delta.Set ( Input.GetAxis ( "Mouse X" ) * moveSpeed, Input.GetAxis ( "Mouse Y" ) * moveSpeed );
        }


        if (movArrayX.Count >= frameCounter)
			movArrayX.RemoveAt(0);

		movArrayX.Add( delta.x );

        if (Input.touchCount == 0 && !Input.GetMouseButton(0) )
		{
			movAverageX = 0;

			for( int i = 0; i < movArrayX.Count; i++ )
				movAverageX += movArrayX[i];
			movAverageX /= movArrayX.Count;

            // After release, the row coasts by the 20-frame average, which falls to zero as zero
            // samples fill the window.
            moveVector.Set(Mathf.Clamp(transform.position.x + movAverageX, clampMin, clampMax), transform.position.y, transform.position.z);
            transform.position = moveVector;
        }
		else
        {
            moveVector.Set(Mathf.Clamp(transform.position.x + delta.x/2f, clampMin, clampMax), transform.position.y, transform.position.z);
            transform.position = moveVector;
        }
        CheckNearest();
        
        OffsetCharacter(nearestID);
	}

	private void CheckNearest()
    {
        float dist = Mathf.Infinity;
        // Only the two neighbours are compared, so nearestID moves at most one step per call and
        // catches up over several frames.
        float lastDist = (snapObject.position - createdCharacters[nearestID].position).sqrMagnitude;
        if(nearestID>0)
        {
            dist = (snapObject.position - createdCharacters[nearestID-1].position).sqrMagnitude;
            if (dist < lastDist)
            {
                PutBackCharacter(nearestID);
                lastDist = dist;
                nearestID--;
                uiInfo.Show(MainController.instance.characterList[nearestID]);
            }
        }
        if(nearestID<createdCharacters.Count-1)
        {
			dist = (snapObject.position - createdCharacters[nearestID+1].position).sqrMagnitude;
			if( dist < lastDist )
			{
				PutBackCharacter(nearestID);
				lastDist = dist;
				nearestID++;
				uiInfo.Show(MainController.instance.characterList[nearestID]);
			}
        }
    }


    public void OffsetCharacter(int id)
    {
        // Each call keeps x on snapObject and moves a Time.deltaTime*5 fraction of the way toward
        // z = -6.
        Vector3 lastPos = createdCharacters[id].transform.position;
        createdCharacters[id].transform.position = Vector3.Lerp(new Vector3(snapObject.position.x, lastPos.y,lastPos.z), 
                                                                new Vector3(snapObject.position.x, lastPos.y, -6f), 
                                                                Time.deltaTime* 5f);
    }

    public void PutBackCharacter(int id)
    {
        // Restores the slot position set in CreateCharacter.
        createdCharacters[id].transform.localPosition = Vector3.Scale(spacing, new Vector3(id,1,1) );
    }
}
