namespace PlaceholderBaidu { }
