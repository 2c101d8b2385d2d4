using System;
using System.Collections.Generic;
using RestSharp;
using RabbitMQ.Client;

namespace PurgeAllQueues
{
    public class Queue
    {

        /// <summary>
        /// Lowercase so the deserializer maps the "name" field of each queue in the JSON response.
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// An exclusive queue can only be purged by the connection that owns it, so it is skipped.
        /// </summary>
        public bool exclusive { get; set; }
    }
    class Program
    {
        static void Main(string[] args)
        {
            var client = new RestClient("  http://localhost:15672/api/");
            // Only the queues of the default virtual host "/", the one the AMQP connection below uses.
            var request = new RestRequest("/queues/%2F", Method.GET);
            request.AddHeader("Authorization", "Basic Z3Vlc3Q6Z3Vlc3Q=");
            // The queue list is fetched before the prompt, so queues created after this call are
            // not purged.
            IRestResponse<List<Queue>> response = client.Execute<List<Queue>>(request);
            var factory = new ConnectionFactory();
           
            Console.WriteLine("Purge All Queues?");
            var ok =  Console.ReadLine();
            // Only an exact, case-sensitive "yes" or "y" purges; any other input exits untouched.
            if(ok == "yes" ||ok =="y") {
                if (!response.IsSuccessful)
                {
                    Console.WriteLine("Queue list not read: " + (response.StatusDescription ?? response.ErrorMessage));
                    return;
                }
                using (var connection = factory.CreateConnection())
                {
                    using (var model = connection.CreateModel())
                    {
                        foreach( var queue in response.Data)
                        {
                        if (queue.exclusive) continue;
                        model.QueuePurge(queue.name);
                        Console.WriteLine(queue.name);
                        }
                        // Waits for a keypress so the printed names stay visible before the
                        // connection closes.
                        Console.ReadLine();
                    }
                }
            }
        }
    }
}
