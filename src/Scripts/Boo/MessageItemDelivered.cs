/*
 * Message tagged "item" that pairs a delivered item with the customer who received it, storing
 * both as passed.
 */
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using System;

[System.Serializable]
public class MessageItemDelivered : Message
{
    public Item item;

    public BaseCustomer customer;

    public MessageItemDelivered(Item item, BaseCustomer customer) : base("item")
    {
        this.item = item;
        this.customer = customer;
        return;
    }

    public override void Main()
    {
        return;
    }

}
