/*
 * Gives a UI element a pressed look by lowering it 10 local units on pointer down. It rises once
 * on release or exit, and the pressed flag stops a second rise when both events fire.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class btn : MonoBehaviour, IPointerDownHandler,IPointerExitHandler,IPointerUpHandler,IBeginDragHandler,IDragHandler {		private bool pressed=false;
		private bool dragged=false;
		public void OnPointerDown (PointerEventData eventData){

				pressed=true;
				transform.localPosition=new Vector3(transform.localPosition.x,transform.localPosition.y-10f,transform.localPosition.z);
		}

		public void OnPointerExit(PointerEventData eventData){

				if (pressed) {
						pressed=false;
						transform.localPosition=new Vector3(transform.localPosition.x,transform.localPosition.y+10f,transform.localPosition.z);
					
				}
		}

		public void OnPointerUp (PointerEventData eventData){


				if(pressed){
					pressed=false;
					transform.localPosition=new Vector3(transform.localPosition.x,transform.localPosition.y+10f,transform.localPosition.z);

					}
		}
		/// <summary>
		/// The empty drag handlers still make this object a drag receiver for the event system.
		/// </summary>
		public void OnBeginDrag(PointerEventData eventData){}
		public void OnDrag(PointerEventData eventData){}


}
