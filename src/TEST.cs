/*
 * Three UI button hooks that initialize game services, sign in on Android and open achievements.
 */
using UnityEngine;

public class TEST : MonoBehaviour
{

	public void button1()
	{
       PluginGameServices.initialize();
	}
	public void button2()
	{
        PluginGameServices.authenticate_Android(false);
	}
	public void button3()
	{
        PluginGameServices.showAchievements();  
	}
    
}
