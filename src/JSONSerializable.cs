/*
 * Lets a type return its own string form through toString.
 */
using System;

public interface JSONSerializable
{
	String toString();
}
