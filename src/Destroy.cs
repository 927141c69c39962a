/*
 * Logs every trigger entry and destroys this object when the other collider is tagged EndPoint.
 */
using UnityEngine;
 
public class Destroy : MonoBehaviour 
{
  void OnTriggerEnter(Collider collider)
  {
    print ("Step 1");
 
    if(collider.gameObject.tag == "EndPoint")
    {
      Destroy(gameObject);
      print ("Mob destroyed");
    }
  }
}
