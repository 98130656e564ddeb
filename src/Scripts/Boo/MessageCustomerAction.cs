/*
 * Message tagged "customer" that carries a customer and an action string. At construction it
 * copies the customer's name into type, so customer must not be null.
 */
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using System;

[System.Serializable]
public class MessageCustomerAction : Message
{
    public BaseCustomer customer;

    public string type;

    public string action;

    public MessageCustomerAction(BaseCustomer customer, string action) : base("customer")
    {
        this.customer = customer;
        type = customer.customerName;
        this.action = action;
        return;
    }

    public override void Main()
    {
        return;
    }

}
