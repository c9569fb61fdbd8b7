/*
 * Plays back the last Everyplay recording, tagged with the previous scene's name as stagename, or
 * with an empty name when it came from the Editor scene.
 */
using UnityEngine;

public class EveryPlayShare : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void Share()
    {
        if (Everyplay.IsSupported())
        {
            print("録画みるで");
            
            var sceneName = LevelLockChecker.PreSceneName;
            if(sceneName != "Editor"){
                Everyplay.SetMetadata("stagename", sceneName);
            } else{
                Everyplay.SetMetadata("stagename", string.Empty);
            }

            // Recording is stopped before playback of the last recording.
            Everyplay.StopRecording();
            Everyplay.PlayLastRecording();
        }
    }
}
