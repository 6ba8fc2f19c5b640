/*
 * Lists three named actions, exit, back and pause, with no logic attached.
 */
using System;

[Serializable]
public enum Action
{
	exit,
	back,
	pause
}
