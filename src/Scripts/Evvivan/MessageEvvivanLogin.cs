/*
 * Message subclass built with the base argument "evvivan" that carries a reference to an
 * EvvivanProfile.
 */
using System;
using UnityEngine;

[Serializable]
public class MessageEvvivanLogin : Message
{
	public EvvivanProfile profile;

	public MessageEvvivanLogin(EvvivanProfile profile) : base("evvivan")
	{
		this.profile = profile;
	}

	public override  void Main(){}
}
