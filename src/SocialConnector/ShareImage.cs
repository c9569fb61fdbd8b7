/*
 * When share is called, passes a fixed title, a link and the path of image.png under the app's
 * persistent data folder to the SocialConnector share call.
 */
using UnityEngine;

namespace SocialConnector
{
    public class ShareImage : MonoBehaviour
    {
        string imagePath
        {
            get
            {
                // Built anew on every read from the persistent data path; nothing here checks that
                // the file exists.
                return Application.persistentDataPath + "/image.png";
            }
        }

        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {

        }

        public void share()
        {
            SocialConnector.Share("Social Connector", "https://social-connector.example/", imagePath);
        }
    }
}
