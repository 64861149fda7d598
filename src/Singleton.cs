/*
 * Generic holder that creates one instance of T on first access to Instance and throws if another
 * T is built later.
 */
using System;
using UnityEngine;
/*
 * 单例类
 * 用法    Class class.instance即可
 */
public class Singleton<T> where T : new()
{
	protected Singleton()
	{
		// While the single instance is being built, Instance still reads null, so only later
		// constructions throw.
		if(Singleton<T>.Instance!=null)
		{
			throw(new Exception("You have tried to create a new singleton class where you should have instanced it. Replace your \"new class()\" with \"class.Instance\""));
		}
	}
	
	public static T Instance
	{
		get
		{
			return SingletonCreator.instance;
		}
	}
	
	class SingletonCreator
	{
		static internal readonly T instance = new T();
	}
}
