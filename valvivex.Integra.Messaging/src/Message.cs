/*
 * Abstract base for messages, each holding an identifying Guid fixed at construction.
 */
using System;

namespace valvivex.Integra.Messaging
{
    public abstract class Message
    {
        public Message(Guid id)
        {
            Id = id;
        }

        public Guid Id { get; }
    }
}
