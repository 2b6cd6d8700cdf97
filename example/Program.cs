// Does Unity's part: builds the objects, sets what the inspector would and sends the messages.
using PlayHaven;
using UnityEngine;

// Sets up one plugin object with a manager, the plugin and a one-placement request prefab, then
// sends Awake and Start. It requests main-menu content and sends Update, on which the stub manager
// answers that request with no content. It then opens more games, and steps a DisableMe object
// until it hides itself.
GameObject pluginObject = new GameObject("PlayHavenPlugin");
pluginObject.AddComponent<PlayHavenManager>();
PlayHavenPlugin plugin = pluginObject.AddComponent<PlayHavenPlugin>();
GameObject requestPrefab = new GameObject("RequestPrefab");
requestPrefab.AddComponent<PlayHavenContentRequester>();
plugin.requestPrefab = requestPrefab;
plugin.requests = new string[] { Constants.PLAYHAVEN_REQUEST_MAIN_MENU };
pluginObject.SendMessage("Awake");
pluginObject.SendMessage("Start");

PlayHavenPlugin.instance.Request(Constants.PLAYHAVEN_REQUEST_MAIN_MENU);
// This Update lets the stub manager dismiss the request queued just above with NoContent.
pluginObject.SendMessage("Update");
PlayHavenPlugin.instance.MoreGames();

GameObject disableObject = new GameObject("DisableMe");
disableObject.AddComponent<DisableMe>();
disableObject.SendMessage("Start");
int steps = 0;
// The loop ends only once DisableMe deactivates its object; the tests expect that on the 151st
// step.
while (disableObject.activeSelf)
{
    disableObject.SendMessage("FixedUpdate");
    steps++;
}
Debug.Log("DisableMe hid its GameObject after " + steps + " fixed steps");
