/*
 * Simple value pair holding a question string and the response string that goes with it.
 */
namespace Sweet33
{
    struct MatoAnswer
    {
        public string question;
        public string response;

        public MatoAnswer(string question, string response)
        {
            this.question = question;
            this.response = response;
        }
    }
}
