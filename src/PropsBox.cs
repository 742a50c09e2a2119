/*
 * A pushable box that holds down TRANSPORT_OPEN1 plates and rides elevators. It turns a plate on
 * at enter and on every stay step, and off at exit, without touching curCount. Its elevator
 * handling matches PlayerBase: it starts the Obi group in the tagged direction, rides the platform
 * as its child, and pauses the group and reparents on exit.
 */
using UnityEngine;

public class PropsBox : PropsBase
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        print(collision.gameObject.name);
        if (collision.tag.Equals("TRANSPORT_OPEN1"))
        {
            collision.transform.parent.GetComponent<PropsOpen1>().OnEventCallBack(true);
        }
    }
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.tag.Equals("TRANSPORT_OPEN1"))
        {
            // Sent again each physics step so the plate turns back on if a player leaving it
            // switches it off while the box still sits there.
            collision.transform.parent.GetComponent<PropsOpen1>().OnEventCallBack(true);
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag.Equals("TRANSPORT_OPEN1"))
        {
            collision.transform.parent.GetComponent<PropsOpen1>().OnEventCallBack(false);
        }
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag.Equals("ElevatorLeft"))
        {
            FindObjectOfType<Obi>().OnobiItemsMove(false);
        }
        if (collision.gameObject.tag.Equals("ElevatorRight"))
        {
            FindObjectOfType<Obi>().OnobiItemsMove(true);
        }
        if (collision.gameObject.tag.Contains("Elevator"))
        {
            transform.SetParent(collision.transform);
        }
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.tag.Contains("Elevator"))
        {
            FindObjectOfType<Obi>().OnobiItemsMovePause();
            // Goes back under the platform collider's grandparent, the same level PlayerBase uses.
            transform.SetParent(collision.transform.parent.parent);
        }
    }
}
