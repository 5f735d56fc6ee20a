/*
 * Marks whether a place needs a ticket, and which ticket number.
 */
using UnityEngine;

public class TicketCtrl : MonoBehaviour
{
    public bool needsTicket;
    public int ticketIndex;


    public int GetTicketNumber()
    {
        return ticketIndex;
    }
}
