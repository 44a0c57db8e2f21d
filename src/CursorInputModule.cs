/*
 * UI input module that treats each object in cursorObjects as a pointer in place of the mouse.
 * Each Process pass projects the object's world position to screen space with Camera.main,
 * raycasts the UI there, sends hover events through ProcessMove, and submits to the hit object on
 * a Fire1 press.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class CursorInputModule:PointerInputModule{
	
	public EventSystem eventSystem;
	public List<GameObject>cursorObjects;
	
	private Vector2 auxVec2;
	private PointerEventData pointer;
	
	void Start()
	{
		base.Start();
		
		// Process needs both references; if either one is unassigned, the module logs an error and
		// destroys its own GameObject.
		if(cursorObjects==null||eventSystem==null)
		{
			Debug.LogError("Set the game objects in the cursor module.");
			Destroy(gameObject);
		}
	}
	
	public override void Process()
	{
		for(int i=0;i<cursorObjects.Count;i++)
		{
			GameObject go=cursorObjects[i];
			
			// The list index serves as the pointer id; with create set to true, the same
			// PointerEventData is reused for that id across frames.
			base.GetPointerData(i,out pointer,true);
			
			Vector3 pos=Camera.main.WorldToScreenPoint(go.transform.position);
			
			auxVec2.x=pos.x;
			auxVec2.y=pos.y;
			
			pointer.position=auxVec2;
			
			eventSystem.RaycastAll(pointer,m_RaycastResultCache);
			RaycastResult result=BaseInputModule.FindFirstRaycast(m_RaycastResultCache);
			pointer.pointerCurrentRaycast=result;
			
			ProcessMove(pointer);
			
			pointer.clickCount=0;
			
			if(Input.GetButtonDown("Fire1"))
			{
				pointer.pressPosition=auxVec2;
				pointer.clickTime=Time.unscaledTime;
				pointer.pointerPressRaycast=result;
				pointer.clickCount=1;
				pointer.eligibleForClick=true;
				
				if(m_RaycastResultCache.Count>0)
				{
					pointer.selectedObject=result.gameObject;
					
					// ExecuteHierarchy sends submit to the nearest handler from the hit object
					// upward and returns that handler's object, or null if none handles it.
					pointer.pointerPress=ExecuteEvents.ExecuteHierarchy(result.gameObject,pointer,ExecuteEvents.submitHandler);
					pointer.rawPointerPress=result.gameObject; 
				}else
				{
					pointer.selectedObject=null;
					pointer.pointerPress=null;
					pointer.rawPointerPress=null; 
				}
				
			}else{
				pointer.clickCount=0;
				
				
				pointer.eligibleForClick=false;
				pointer.pointerPress=null;
				pointer.rawPointerPress=null; 
				
				
			}
		}
	}
}
